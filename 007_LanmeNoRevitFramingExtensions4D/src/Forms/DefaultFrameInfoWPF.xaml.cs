/*
 * Builds the detail and hole tabs of a frame-defaults form and keeps them in step with edits to
 * the common settings. The constructor fills four view-model managers from a
 * FrameDetailsConfiguration: details on plates, holes on plates, details on studs, and additional
 * details. It wraps each manager in a tree tab. PropertyChanged routes rule-parameter edits by
 * name, either copying values to stud or plate types or asking the owner to refresh controls for a
 * new configuration or material. The two ReInitByConfigurationType methods rebuild tree node info
 * for a configuration type, reload noggings for siding-like types and rename the nogging group.
 * Each step sits in a try with an empty catch, so a failure is dropped and later steps in the same
 * try are skipped.
 */
using System;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.DetailVm;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.DetailVm.AdditionalDetailsVm;
using LanmeNo.ElementUtils;
using LanmeNo.Revit.FramingExtensions4D.Classes.Mark;
using LanmeNo.CollectionExtensions;
using LanmeNo.Wpf.Extensions.ObservableCollections;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Details;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Details.AdditionalDetails;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.FaceBasedObjects;
using LanmeNo.Revit.FramingExtensions4D.Forms.RP;

namespace LanmeNo.Revit.FramingExtensions4D.Forms
{
    public partial class DefaultFrameInfoWPF
    {
        /// <summary>
        /// Chains to another constructor with the frame host type and an empty types filter, then
        /// builds the tabs. Each manager gets its view models and creates its rule parameters
        /// before its tab is made. This is because the tab is built from the manager's ViewModels
        /// at that moment.
        /// </summary>
        public DefaultFrameInfoWPF(FrameDetailsConfiguration detailConfiguration,
            Document doc, BeamTypesCahce globalDetails, MainWindow mainWindow,
            FrameHostType ft, ConfigurationType ct, Action<ConfigurationType, StructuralMaterialType> refreshControls,
            StructuralMaterialType mt)
            : this(ft, GetEmptyTypesFilter())
        {
            // One try covers the whole build, so an exception in any manager leaves the later tabs
            // unadded and the form shows only the tabs built so far.
            try
            {
                this.DetailsConfiguration = detailConfiguration;
                // tf stays null here and is passed unchanged to every VerticalHolesElementVM
                // created below.
                LanmeNo.CommonControls.Filtering.Implementations.Persistance.TypesFilter tf = null;
                // Kept for PropertyChanged, which invokes this callback when
                // FormMultiConfigController is null.
                this._refreshControls = refreshControls;
                this._formWindow = mainWindow;
                this._doc = doc;
                // The node info is built from GLOBAL_STATE.FRAME_HOST_TYPE, not from the ft
                // argument, together with the given material.
                this.treeInfo = new TreeNodesInfoVM(GLOBAL_STATE.FRAME_HOST_TYPE, mt);
                this.treeTabs =
                    new LanmeNo.Wpf.Extensions.ObservableCollections.ObservableCollectionEx<NameIRuleParameterProviderExtended>();

                // First tab: the configuration's own DetailsOnPlates object comes first, then one
                // view model per additional tab. The main entry gets the localized details
                // caption; additional tabs get an empty name.
                this.DetailsOnPlateManager = new DetailsOnPlateVmManager(doc, String.Empty, globalDetails, ct);
                this.DetailsOnPlateManager.Add(new VerticalHolesElementVM(detailConfiguration.DetailsOnPlates, ct,
                    true, false, Ac.Mui.Localization.GetString("globalCaptionDetails"), tf));
                // Additional tabs are added after the main entry, so the main entry is always
                // first in the manager.
                detailConfiguration.DetailsOnPlates.AdditionalTabs.ForEach(t =>
                {
                    this.DetailsOnPlateManager.Add(new VerticalHolesElementVM(t, ct, true, false, String.Empty, tf));
                });
                // Rule parameters are created only after all view models are added, so every entry
                // gets them.
                this.DetailsOnPlateManager.CreateRuleParameters();
                // Renames the entries using the details caption as base, which replaces the empty
                // names given to the additional tabs.
                this.DetailsOnPlateManager.UpdateNames(Ac.Mui.Localization.GetString("globalCaptionDetails"));

                // The tab's tag and display name come from the tree info's DetailsOnHorElements
                // node. It starts with Visibility.Collapsed.
                NameIRuleParameterProviderExtended tabDetailsOnPlates = new NameIRuleParameterProviderExtended(
                    this.treeInfo.DetailsOnHorElements.DisplayName,
                    new ObservableCollectionEx<IRuleParameterExtendedProvider>(this.DetailsOnPlateManager.ViewModels),
                    "DetailsOnHorElements", System.Windows.Visibility.Collapsed);
                tabDetailsOnPlates.ImageResourceName = this.treeInfo.DetailsOnHorElements.ResourceImage;
                this.treeTabs.Add(tabDetailsOnPlates);

                // Second tab, for holes on plates. It follows the same pattern, but the view
                // models get false as their first flag and the base caption is the vertical-holes
                // string.
                this.HolesOnPlateManager = new DetailsOnPlateVmManager(doc,
                    String.Empty, globalDetails, ct);
                this.HolesOnPlateManager.Add(new VerticalHolesElementVM(detailConfiguration.HolesOnPlates, ct, false,
                    false,
                    Ac.Mui.Localization.GetString("tabVerticalHoles"), tf));
                detailConfiguration.HolesOnPlates.AdditionalTabs.ForEach(t =>
                {
                    this.HolesOnPlateManager.Add(new VerticalHolesElementVM(t, ct, false, false, String.Empty, tf));
                });
                this.HolesOnPlateManager.CreateRuleParameters();
                this.HolesOnPlateManager.UpdateNames(Ac.Mui.Localization.GetString("tabVerticalHoles"));

                NameIRuleParameterProviderExtended tabHole = new NameIRuleParameterProviderExtended(
                    this.treeInfo.VertHolesElements.DisplayName,
                    new ObservableCollectionEx<IRuleParameterExtendedProvider>(this.HolesOnPlateManager.ViewModels),
                    "VerHoleElements", System.Windows.Visibility.Collapsed);
                tabHole.ImageResourceName = this.treeInfo.VertHolesElements.ResourceImage;
                this.treeTabs.Add(tabHole);

                // Third tab, for details on studs. It uses DetailOnStudVmManager, and its view
                // models receive true for both flags.
                this.DetailsOnStudManager = new DetailOnStudVmManager(doc,
                    String.Empty, globalDetails, ct);
                this.DetailsOnStudManager.Add(new VerticalHolesElementVM(detailConfiguration.DetailsOnStud, ct, true,
                    true,
                    Ac.Mui.Localization.GetString("globalCaptionDetails"), tf));
                detailConfiguration.DetailsOnStud.AdditionalTabs.ForEach(t =>
                {
                    this.DetailsOnStudManager.Add(new VerticalHolesElementVM(t, ct, true, true, String.Empty, tf));
                });
                this.DetailsOnStudManager.CreateRuleParameters();
                // Unlike the plate managers, UpdateNames is called here with no base caption.
                this.DetailsOnStudManager.UpdateNames();

                NameIRuleParameterProviderExtended tabDetailsOnStud = new NameIRuleParameterProviderExtended(
                    this.treeInfo.DetailsOnStud.DisplayName,
                    new ObservableCollectionEx<IRuleParameterExtendedProvider>(this.DetailsOnStudManager.ViewModels),
                    "DetailsOnStud", System.Windows.Visibility.Collapsed);
                tabDetailsOnStud.ImageResourceName = this.treeInfo.DetailsOnStud.ResourceImage;
                this.treeTabs.Add(tabDetailsOnStud);

                String addDetailDisplayName = Ac.Mui.Localization.GetString("globalCaptionAdditionalDetailsTab");
                // Fourth tab. This manager has no main entry; it holds only view models for the
                // configuration's additional tabs, so it is empty when there are none.
                this.AdditionalDetailsManager = new AdditionalDetailVmManager();
                detailConfiguration.AdditionalDetails.AdditionalTabs.ForEachExt(t =>
                {
                    this.AdditionalDetailsManager.Add(new AdditionalDetailsVM(t, String.Empty));
                });
                // Here the document, cache and configuration type go to CreateRuleParameters
                // rather than to each view model's constructor.
                this.AdditionalDetailsManager.CreateRuleParameters(doc, String.Empty, globalDetails, ct);
                this.AdditionalDetailsManager.UpdateNames();

                NameIRuleParameterProviderExtended tabAdDetails = new NameIRuleParameterProviderExtended(
                    addDetailDisplayName,
                    new ObservableCollectionEx<IRuleParameterExtendedProvider>(this.AdditionalDetailsManager
                        .ViewModels),
                    "AdditionalDetails", System.Windows.Visibility.Collapsed);
                // This tab reuses the DetailsOnStud image, since the tree info has no separate
                // node read for additional details.
                tabAdDetails.ImageResourceName = this.treeInfo.DetailsOnStud.ResourceImage;
                this.treeTabs.Add(tabAdDetails);
                // Runs after all four tabs exist, so each tab lays out its list items with its
                // full set of providers.
                this.treeTabs.ForEachExt(x => x.SetVerticalListViewItems());
                // Tab names are set last, with the material passed in, so they override the
                // display names used when the tabs were created.
                TreeInfo.SetTabNames(TreeTabs, mt);
            }
            catch { }

        }

        /// <summary>
        /// Event-handler entry point. Only senders that are RP.RuleParameterExtended are handled;
        /// any other sender, and any exception from handling, is ignored.
        /// </summary>
        public void PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            try
            {
                RP.RuleParameterExtended rpe = sender as RP.RuleParameterExtended;
                if (rpe != null)
                {
                    PropertyChanged(rpe);
                }
            }
            catch { }
        }

        /// <summary>
        /// Метод обработчик событий в PropertyChanged
        /// </summary>
        private void PropertyChanged(RP.RuleParameterExtended rp)
        {
            // Names are tested in order and each matched branch returns, so only one action runs
            // per change. A name that matches none falls through to the generic copy at the end.
            if (rp.Name == "UseForAllFramingElementsStud")
            {
                // Turning the stud flag on or off both call CopyValuesSetReadOnly with the fourth
                // argument true, which targets stud types. The values differ only in the first and
                // third arguments, which follow the flag.
                if (rp.GetValueBoolean())
                {
                    this.CopyValuesSetReadOnly(true, false, true, true, false);
                }
                else
                {
                    this.CopyValuesSetReadOnly(false, false, false, true, false);
                }

                return;
            }

            if (rp.Name == "UseForAllFramingElementsPlate")
            {
                // The plate branch mirrors the stud branch, but with the fifth argument true
                // instead of the fourth.
                if (rp.GetValueBoolean())
                {
                    this.CopyValuesSetReadOnly(true, false, true, false, true);
                }
                else
                {
                    this.CopyValuesSetReadOnly(false, false, false, false, true);
                }

                return;
            }

            if (rp.Name == "ruleConfigurationType")
            {
                try
                {
                    // The parameter's string value must match a ConfigurationType member name
                    // exactly. If parsing fails, the outer catch skips the refresh entirely.
                    ConfigurationType ct = (ConfigurationType)Enum.Parse(typeof(ConfigurationType), rp.GetValueString());

                    try
                    {
                        StructuralMaterialType mt = default(StructuralMaterialType);

                        try
                        {
                            // The material is read from the common settings parameter. If it is
                            // missing or unparsable, mt stays at default(StructuralMaterialType)
                            // and the refresh still runs with that value.
                            mt = (StructuralMaterialType)Enum.Parse(typeof(StructuralMaterialType),
                                (this.CommonSettingsVm.RuleParameters.First(x => x.Name == "CommonTypeInfoBaseruleMaterial")).GetValueString());
                        }
                        catch { }

                        // The multi-config controller, when present, takes priority; the callback
                        // from the constructor is used only when there is no controller.
                        if (FormMultiConfigController != null)
                        {
                            FormMultiConfigController.RefreshControls(ct, mt);
                        }
                        else
                        {
                            _refreshControls?.Invoke(ct, mt);
                        }
                    }
                    catch { }
                }
                catch
                {
                }
                return;
            }

            if (rp.Name == "CommonTypeInfoBaseruleDepthByCore")
            {
                // Reads both "use for all" flags from the common settings. Example: stud on and
                // plate off gives CopyValuesSetReadOnly(true, true, true, true, false).
                bool isUseForStudTypes = this.CommonSettingsVm.RuleParameters.UpdateBoolean(
                    "UseForAllFramingElementsStud");
                bool isUseForPlateTypes = this.CommonSettingsVm.RuleParameters.UpdateBoolean(
                    "UseForAllFramingElementsPlate");

                bool useForAllType = isUseForStudTypes || isUseForPlateTypes;

                this.CopyValuesSetReadOnly(true, true, useForAllType, isUseForStudTypes, isUseForPlateTypes);

                return;
            }

            // A material change copies ruleMaterial to both stud and plate types, then refreshes
            // with ConfigurationType.NONE.
            if (rp.Name == "CommonTypeInfoBaseruleMaterial")
            {
                try
                {
                    StructuralMaterialType mt = (StructuralMaterialType)Enum.Parse(typeof(StructuralMaterialType), rp.GetValueString());
                    try
                    {
                        // The copy runs before the refresh, so the refreshed controls see the new
                        // material on both type groups.
                        this.CopyValuesSetChanged("ruleMaterial", true, true);
                        if (FormMultiConfigController != null)
                        {
                            FormMultiConfigController.RefreshControls(ConfigurationType.NONE, mt);
                        }
                        else
                        {
                            _refreshControls?.Invoke(ConfigurationType.NONE, mt);
                        }
                    }
                    catch { }

                    // CC is refreshed in its own try, so a failure in the copy or refresh above
                    // does not prevent it.
                    try
                    {
                        CC?.RefreshControls(mt);
                    }
                    catch { }
                }
                catch { }

                return;
            }

            try
            {
                // Fallback for any other parameter: the common prefix is removed to get the target
                // name. For example, "CommonTypeInfoBaseruleWidth" becomes "ruleWidth".
                string paramName = rp.Name.Replace("CommonTypeInfoBase", "");

                // Any name containing the horizontal beam-type group key is mapped to the plain
                // "ruleBeamType", replacing the stripped name.
                if (rp.Name.Contains("GroupHorizontalCommonTyperuleBeamType"))
                {
                    paramName = "ruleBeamType";
                }
                // The two checks are independent, so with both flags on, the value is copied to
                // stud types and then to plate types.
                if (CommonSettingsVm.RuleParameters.UpdateBoolean("UseForAllFramingElementsStud"))
                {
                    CopyValuesSetChanged(paramName, true, false);
                }

                if (CommonSettingsVm.RuleParameters.UpdateBoolean("UseForAllFramingElementsPlate"))
                {
                    CopyValuesSetChanged(paramName, false, true);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Rebuilds the tree node info and tabs for a new configuration type. The material comes
        /// from global state, not from the form's settings.
        /// </summary>
        private void ReInitByConfigurationType(ConfigurationType ct)
        {
            try
            {
                var mt = GLOBAL_STATE.GetCurrentStructuralMaterialType();
                // Replaces the main window's mark configuration for the new type before any tree
                // changes.
                _formWindow.MarkConf = MarkConfig.GetConfig(ct, null, null);
                // Starts from the generic node info for the frame type and material. The five
                // specialised types below replace it with their own info, which is built without
                // the material.
                TreeNodesInfoVM tni = new TreeNodesInfoVM(this._frameType, mt);
                switch (ct)
                {
                    case LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config.ConfigurationType.VerticalSiding:
                        tni = TreeNodesInfoVM.GetVerticalSidingInfo(this._frameType);
                        break;
                    case LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config.ConfigurationType.Siding:
                        tni = TreeNodesInfoVM.GetSidingInfo(this._frameType);
                        break;
                    case LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config.ConfigurationType.Batting:
                        tni = TreeNodesInfoVM.GetBattenInfo(this._frameType);
                        break;
                    case LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config.ConfigurationType.WoodNailer:
                        tni = TreeNodesInfoVM.GetNailerInfo(this._frameType, ct);
                        break;
                    case LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config.ConfigurationType.WoodLog:
                        tni = TreeNodesInfoVM.GetLogInfo(this._frameType);
                        break;
                }

                try
                {
                    // Types not listed in this switch change nothing here and only get their tab
                    // names reset below.
                    switch (ct)
                    {
                        case ConfigurationType.Wood:
                        case ConfigurationType.Steel:
                        case ConfigurationType.WoodNailer:
                        case ConfigurationType.SecondaryFrame:
                            {
                                // In this variant, the framing types are updated only when
                                // _defaultsFrameInfo exists, and they also make the vertical studs
                                // section visible.
                                if (this._defaultsFrameInfo != null)
                                {
                                    this._defaultsFrameInfo.DefaultVerticalStudsInfo.IsVisible = true;
                                    // Order matters: the new node info is copied into TreeInfo
                                    // first, and TreeInfo is then pushed to the tabs, so the tabs
                                    // receive the new names.
                                    tni.SetTo(this.TreeInfo);
                                    this.TreeInfo.SetTo(this.TreeTabs);
                                    try
                                    {
                                        // First throws when no tab or provider has the "Nogging"
                                        // tag. The catch then leaves the group name unchanged.
                                        var tabNogging = this.TreeTabs.First(x => x.TAG == "Nogging");
                                        if (tabNogging != null)
                                        {
                                            var param = tabNogging.RuleParamProvider.First(x => x.TAG == "Nogging");
                                            if (param != null)
                                            {
                                                param.GroupName = this.TreeInfo.Nogging.DisplayName;
                                            }
                                        }
                                    }
                                    catch { }
                                }
                                break;
                            }
                        case ConfigurationType.WoodLog:
                        case ConfigurationType.Siding:
                        case ConfigurationType.Batting:
                        case ConfigurationType.VerticalSiding:
                            {
                                if (this._defaultsFrameInfo != null)
                                {
                                    try
                                    {
                                        // Each of the four nogging managers, when not null,
                                        // reloads noggings with the vertical studs' material
                                        // classes. They share one try, so a failure stops the
                                        // managers that come after it.
                                        StandartNoggingsManager?.SetNoggings(
                                        this._doc,
                                        this._defaultsFrameInfo.DefaultVerticalStudsInfo.MaterialClassTypes,
                                        ct, mt
                                       );
                                        VerticalNoggingsManager?.SetNoggings(
                                        this._doc,
                                        this._defaultsFrameInfo.DefaultVerticalStudsInfo.MaterialClassTypes,
                                        ct, mt
                                       );
                                        VerticalFreeNoggingsManager?.SetNoggings(
                                        this._doc,
                                        this._defaultsFrameInfo.DefaultVerticalStudsInfo.MaterialClassTypes,
                                        ct, mt
                                       );
                                        CutOpeningNoggingsManager?.SetNoggings(
                                            this._doc,
                                            this._defaultsFrameInfo.DefaultVerticalStudsInfo.MaterialClassTypes,
                                            ct, mt
                                        );
                                    }
                                    catch { }
                                    // The tree is updated even when nogging reload failed, because
                                    // that try is separate.
                                    tni.SetTo(this.TreeInfo);
                                    this.TreeInfo.SetTo(this.TreeTabs);
                                    try
                                    {
                                        var tabNogging=   this.TreeTabs.First(x => x.TAG == "Nogging");
                                        if (tabNogging != null)
                                        {
                                            var param = tabNogging.RuleParamProvider.First(x => x.TAG == "Nogging");
                                            if (param != null)
                                            {
                                                param.GroupName = this.TreeInfo.Nogging.DisplayName;
                                            }
                                           
                                        }
                                    }
                                    catch { }
                                }
                                break;
                            }
                    }
                }
                catch { }

                // Tab names are reset after the switch, even if the switch body threw.
                this.TreeInfo.SetTabNames(TreeTabs, mt);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Builds rule parameters for one nogging view model and then replays two parameter changes
        /// so dependent values are set. _defaultsFrameInfo must be set, because
        /// CreateRuleParameters runs outside any try.
        /// </summary>
        private void SetNoggings(NoggingInfoVM noggingInfoVm, ConfigurationType ct, StructuralMaterialType mt,
            bool isFreeVerticalNoggings)
        {
            // For free vertical noggings, the bay count is zeroed before parameters are created,
            // so the new parameters start from zero bays.
            if (isFreeVerticalNoggings)
            {
                noggingInfoVm._base1.NumberOfBays = 0;
            }

            noggingInfoVm.CreateRuleParameters(
                            this._doc,
                            System.String.Empty,
                            this._defaultsFrameInfo.DefaultVerticalStudsInfo.MaterialClassTypes,
                            ct, mt, false
                        );
            try
            {
                // The insert rule is replayed in its own try, so a missing insertNoggings_Rule
                // does not stop the beam type replay.
                try
                {
                    noggingInfoVm.PropertyChangedMy(
                        noggingInfoVm.RuleParameters.First(x => x.Name == "insertNoggings_Rule"), null
                    );
                }
                catch
                {
                }

                // The beam type parameter name is the group name plus "ruleBeamType". For example,
                // a group named "Top" gives "TopruleBeamType". If it is missing, First throws and
                // the outer catch ends the method.
                noggingInfoVm.PropertyChangedMy(
                    noggingInfoVm.RuleParameters.First(x => x.Name == (noggingInfoVm._base1.GroupName + "ruleBeamType")), null
                );
            }
            catch
            {
            }
        }


        /// <summary>
        /// Same flow as ReInitByConfigurationType, with two differences. The framing types do not
        /// need _defaultsFrameInfo and leave the vertical studs visibility alone. The nogging tab
        /// lookup uses FirstOrDefault.
        /// </summary>
        private void ReInitByConfigurationTypeOp(ConfigurationType ct)
        {
            try
            {
                var mt = GLOBAL_STATE.GetCurrentStructuralMaterialType();
                _formWindow.MarkConf = MarkConfig.GetConfig(ct, null, null);
                TreeNodesInfoVM tni = new TreeNodesInfoVM(this._frameType, mt);
                switch (ct)
                {
                    case ConfigurationType.VerticalSiding:
                        tni = TreeNodesInfoVM.GetVerticalSidingInfo(this._frameType);
                        break;
                    case ConfigurationType.Siding:
                        tni = TreeNodesInfoVM.GetSidingInfo(this._frameType);
                        break;
                    case ConfigurationType.Batting:
                        tni = TreeNodesInfoVM.GetBattenInfo(this._frameType);
                        break;
                    case ConfigurationType.WoodNailer:
                        tni = TreeNodesInfoVM.GetNailerInfo(this._frameType, ct);
                        break;
                    case ConfigurationType.WoodLog:
                        tni = TreeNodesInfoVM.GetLogInfo(this._frameType);
                        break;
                }

                try
                {
                    switch (ct)
                    {
                        case ConfigurationType.Wood:
                        case ConfigurationType.Steel:
                        case ConfigurationType.WoodNailer:
                        case ConfigurationType.SecondaryFrame:
                            {
                                // The tree is updated whether or not _defaultsFrameInfo is set.
                                tni.SetTo(this.TreeInfo);
                                this.TreeInfo.SetTo(this.TreeTabs);
                                try
                                {
                                    // FirstOrDefault returns null when there is no "Nogging" tab
                                    // or provider, and the null checks then skip the rename
                                    // without an exception.
                                    var tabNogging = this.TreeTabs.FirstOrDefault(x => x.TAG == "Nogging");
                                    if (tabNogging != null)
                                    {
                                        var param =
                                            tabNogging.RuleParamProvider.FirstOrDefault(x => x.TAG == "Nogging");
                                        if (param != null)
                                        {
                                            param.GroupName = this.TreeInfo.Nogging.DisplayName;
                                        }
                                    }
                                }
                                catch
                                {
                                }

                                break;
                            }
                        case ConfigurationType.WoodLog:
                        case ConfigurationType.Siding:
                        case ConfigurationType.Batting:
                        case ConfigurationType.VerticalSiding:
                            {
                                // Siding-like types still require _defaultsFrameInfo. Without it,
                                // neither the noggings nor the tree are updated.
                                if (this._defaultsFrameInfo != null)
                                {
                                    try
                                    {
                                        StandartNoggingsManager?.SetNoggings(
                                            this._doc,
                                            this._defaultsFrameInfo.DefaultVerticalStudsInfo.MaterialClassTypes,
                                            ct, mt
                                        );
                                        VerticalNoggingsManager?.SetNoggings(
                                            this._doc,
                                            this._defaultsFrameInfo.DefaultVerticalStudsInfo.MaterialClassTypes,
                                            ct, mt
                                        );
                                        VerticalFreeNoggingsManager?.SetNoggings(
                                            this._doc,
                                            this._defaultsFrameInfo.DefaultVerticalStudsInfo.MaterialClassTypes,
                                            ct, mt
                                        );
                                        CutOpeningNoggingsManager?.SetNoggings(
                                            this._doc,
                                            this._defaultsFrameInfo.DefaultVerticalStudsInfo.MaterialClassTypes,
                                            ct, mt
                                        );
                                    }
                                    catch
                                    {
                                    }

                                    tni.SetTo(this.TreeInfo);
                                    this.TreeInfo.SetTo(this.TreeTabs);
                                    try
                                    {
                                        // This branch still uses First, so a missing tab throws
                                        // here, and the catch leaves the group name unchanged.
                                        var tabNogging = this.TreeTabs.First(x => x.TAG == "Nogging");
                                        if (tabNogging != null)
                                        {
                                            var param = tabNogging.RuleParamProvider.First(x => x.TAG == "Nogging");
                                            if (param != null)
                                            {
                                                param.GroupName = this.TreeInfo.Nogging.DisplayName;
                                            }
                                        }
                                    }
                                    catch
                                    {
                                    }
                                }

                                break;
                            }
                    }
                }
                catch
                {
                }

                // The final tab-name pass runs with the material from global state, whatever
                // happened in the switch.
                this.TreeInfo.SetTabNames(TreeTabs, mt);
            }
            catch
            {
            }
        }
    }
}
