/*
 * Decides which layers of a framing host get framed, and pairs each one with either a framing
 * configuration or a validation error that explains why it can't be framed. The public entry point
 * gets the host's type settings, falling back to a default built from the type. It collects the
 * matching layer settings and passes each one to the private GetFrameLayerData. A layer's
 * configuration comes from the host's "Framing Configuration" parameter, from the layer's own
 * assignment, or from a selection dialog for variable layers. Dialog choices are kept per layer
 * type in _cache, so later layers of that type reuse them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LanmeNo.CompoundStructureExtensions.Classes;
using LanmeNo.ElementUtils;
using LanmeNo.Revit.FramingExtensions4D.Classes.Configuration.ConfigurationFilters;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Types.TypesOverride;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Host;
using LanmeNo.Revit.FramingExtensions4D.Classes.XmlConfigurations;
using LanmeNo.Revit.FramingExtensions4D.Forms;
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
using Autodesk.Revit.DB;
using Ac.Mui;
using Tallenex.Revit.Framing4D.UI.ViewModels.FrameHostTypes;
using LanmeNo.Common.Model;
using LanmeNo.ProgressBar;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices
{
    /// <summary>
    /// Holds a per-instance dialog cache, so one provider should serve one framing run if each run
    /// is to prompt afresh.
    /// </summary>
    public class LayersToFrameProvider
    {
        protected readonly Document _doc;
        private readonly WallPlusConfigRepository _configRepository;
        protected readonly BeamTypesCahce _globalDetails;
        /// <summary>
        /// Filled only by PromptToPick with confirmed choices, keyed by layer type; cancelled
        /// dialogs are not stored, so the user is asked again for the next layer of that type.
        /// </summary>
        private readonly Dictionary<FrameLayerType, FrameConfigurationInfo> _cache =
            new Dictionary<FrameLayerType, FrameConfigurationInfo>();

        public LayersToFrameProvider(Document doc, WallPlusConfigRepository configRepository,
            BeamTypesCahce globalDetails)
        {
            _doc = doc;
            _configRepository = configRepository;
            _globalDetails = globalDetails;
        }

        /// <summary>
        /// Returns one entry per layer that yields data, and silently drops layers for which
        /// GetFrameLayerData returns null. If no layer settings match at all, the list holds a
        /// single NoLayerTypeInWallType entry with no layer or configuration.
        /// </summary>
        public List<FrameLayerData> GetLayersToFrame(FramingHost frameHost, params FrameLayerType[] frameLayerTypes)
        {
            var stack = new List<FrameLayerData>();
            var hostObjectType = HostObjectUtilities.GetHostObjectType(frameHost.ParentHost);
            var hostObjectConfig = HostObjectAttrbutesAndLayerInfo
                .GetHostObjectLinkInfoUpdatedLightweightVersion(hostObjectType);
            // With no stored settings for the host type, a fresh settings object is built from the
            // type so the lookup below can still run.
            if (hostObjectConfig == null)
            {
                hostObjectConfig = new HostObjectAttrbutesAndLayerInfo(hostObjectType);
            }

            var layersToFrame = GetLayersToFrame(frameHost, frameLayerTypes, hostObjectConfig);
            if (layersToFrame.Any())
            {
                foreach (var layerConfig in layersToFrame)
                {
                    var frameLayerData = GetFrameLayerData(layerConfig, frameHost, hostObjectType, frameLayerTypes);
                    if (frameLayerData != null)
                    {
                        stack.Add(frameLayerData);
                    }
                }
            }
            else
            {
                stack.Add(new FrameLayerData(frameHost, null, null, PreFrameValidationError.NoLayerTypeInWallType,
                    null, frameLayerTypes, ""));
            }

            return stack;
        }

        /// <summary>
        /// A HostObject host is searched once per requested layer type, and None is skipped. Any
        /// other host is treated by its part layer, which gives at most one entry, or an empty list
        /// when no part layer is found.
        /// </summary>
        private List<HostObjectLayerConfigVM> GetLayersToFrame(FramingHost selectedWall,
            FrameLayerType[] frameLayerTypes, HostObjectAttrbutesAndLayerInfo selectedWallConfig)
        {
            var list = new List<HostObjectLayerConfigVM>();
            if (selectedWall.DirectFrameHost is HostObject)
            {
                foreach (var frameLayerType in frameLayerTypes)
                {
                    if (frameLayerType == FrameLayerType.None)
                        continue;
                    list.AddRange(selectedWallConfig.FindInConfig(frameLayerType));
                }
            }
            else
            {
                CompoundStructureLayerInfo partLayer = FramingPartUtils.GetPartLayer(selectedWall);
                if (partLayer != null)
                {
                    list.Add(selectedWallConfig.FindInConfig(_doc, partLayer));
                }
            }

            return list;
        }

        private FrameLayerData GetFrameLayerData(HostObjectLayerConfigVM layerConfig, FramingHost frameHost,
            HostObjAttributes hostObjectType, FrameLayerType[] frameLayerTypes)
        {
            bool hasInvalidConfig = false;
            var layerConfigName = layerConfig.ConfigurationName;
            // A non-blank value of this instance-or-type parameter can override the layer's own
            // configuration. It is cleared below when it doesn't apply or when it just repeats the
            // layer's name.
            string configNameViaParameter =
                ParameterUtilsAc.GetParameterValueInstaceOrTypeAsStringNotNullable(frameHost.DirectFrameHost,
                    "Framing Configuration");

            // Variable layers ignore the parameter, because they get their configuration from the
            // dialog.
            if (!String.IsNullOrWhiteSpace(configNameViaParameter) && !layerConfig.IsFramingConfigVariable())
            {
                // On a HostObject host, the override only applies to the Frame layer, so other
                // layers drop it.
                if (frameHost.DirectFrameHost is HostObject &&
                    layerConfig.FramingLayerType != FrameLayerType.Frame)
                {
                    configNameViaParameter = "";
                }
                else if (_configRepository.GetConfiguration(configNameViaParameter) != null)
                {
                    // When the override matches the layer's own configuration name, it adds
                    // nothing, so it is cleared and the result carries an empty override name.
                    if (configNameViaParameter == layerConfigName)
                    {
                        configNameViaParameter = "";
                    }
                }
                else
                {
                    // An override naming no existing configuration skips the framing branch and is
                    // reported below as ConfigurationNameFromParameterIsInvalid.
                    hasInvalidConfig = true;
                }
            }

            var layerTypeIsSheating = FrameLayerTypeUtils.IsSheathing(layerConfig.FramingLayerType);
            var layerTypeIsPaneling = FrameLayerTypeUtils.IsPaneling(layerConfig.FramingLayerType);

            // && binds tighter than ||, so layers that are neither sheathing nor paneling are
            // always reportable. Sheathing or paneling layers are reportable only when their
            // configuration name is not "-- None --".
            var isReportableLayer =
                !layerTypeIsSheating && !layerTypeIsPaneling ||
                (layerTypeIsSheating || layerTypeIsPaneling) &&
                layerConfig.ConfigurationName != "-- None --";


            if (!String.IsNullOrWhiteSpace(layerConfigName) && !hasInvalidConfig)

            {
                // Framing must be enabled for the host kind: CreateWall for a HostObject,
                // FramePart for a Part.
                if (layerConfig.CreateWall && frameHost.DirectFrameHost is HostObject ||
                    layerConfig.FramePart && frameHost.DirectFrameHost is Part)
                {
                    // Layer types hidden by the configuration filter produce no entry at all, not
                    // even an error.
                    if (!FrameConfigurationsFilterVm.Get().Model.IsVisible(layerConfig.FramingLayerType))
                    {
                        return null;
                    }

                    PreFrameValidationError error = PreFrameValidationError.Valid;
                    FrameConfigurationInfo frameConfigurationInfo;
                    // The sources are tried in order: a surviving parameter override, then the
                    // dialog for variable layers, then the layer's assigned configuration.
                    if (!String.IsNullOrWhiteSpace(configNameViaParameter))
                    {
                        frameConfigurationInfo = _configRepository.GetConfiguration(configNameViaParameter);
                        if (frameConfigurationInfo == null)
                        {
                            error = PreFrameValidationError.ConfigurationNameFromParameterIsInvalid;
                        }
                    }
                    else if (layerConfig.IsFramingConfigVariable())
                    {
                        frameConfigurationInfo = PromptToPick(layerConfig);
                        if (frameConfigurationInfo == null)
                        {
                            // Cancelling the dialog drops the layer without reporting an error.
                            return null;
                        }
                    }
                    else
                    {
                        frameConfigurationInfo = _configRepository.GetConfiguration(layerConfig);
                        if (frameConfigurationInfo == null)
                        {
                            error = PreFrameValidationError.LayerHasNoConfigurationAssigned;
                            // A GUID that is blank or "-1" counts as never assigned. Any other
                            // GUID means a configuration was assigned but can't be found now.
                            if (!string.IsNullOrWhiteSpace(layerConfig.ConfigurationGUID) &&
                                layerConfig.ConfigurationGUID != "-1")
                            {
                                error = PreFrameValidationError.ConfigurationNoLongerExists;
                            }
                        }
                    }

                    // When a configuration is found but this layer is not in the host type, no
                    // branch returns, and null is returned at the end.
                    var compoundStructureLayer = layerConfig.FindInType(hostObjectType);
                    if (frameConfigurationInfo != null)
                    {
                        if (compoundStructureLayer != null)
                        {
                            // The preparing event receives the configuration together with the
                            // parent host, and its result replaces the configuration used from
                            // here on.
                            frameConfigurationInfo =
                                FramingConfigurationsEvents.OnFrameConfigurationPreparingForFrameOperation(
                                    frameConfigurationInfo, frameHost.ParentHost);

                            // The configuration's types are checked against the global beam cache
                            // and this provider's details before the data object is built.
                            frameConfigurationInfo.IsAllTypesValid(_doc, GLOBAL_SETTINGS.GlobalBeamsCache,
                                _globalDetails);
                            return new FrameLayerData(frameHost, compoundStructureLayer, frameConfigurationInfo,
                                PreFrameValidationError.Valid, layerConfig, frameLayerTypes, configNameViaParameter);
                        }
                    }
                    else if (isReportableLayer)
                    {
                        // A missing material overrides whatever configuration error was set above.
                        if (layerConfig.TmpLayerInfo?.Layer?.MaterialId == ElementId.InvalidElementId)
                        {
                            error = PreFrameValidationError.LayerHasNoMaterialAssigned;
                        }

                        return new FrameLayerData(frameHost, compoundStructureLayer, frameConfigurationInfo, error,
                            layerConfig, frameLayerTypes, "");
                    }
                }
                else if (!layerConfig.CreateWall && frameHost.DirectFrameHost is HostObject &&
                         isReportableLayer)
                {
                    return new FrameLayerData(frameHost, null, null, PreFrameValidationError.LayerFramingIsDisabled,
                        layerConfig, frameLayerTypes, "");
                }
                else if (!layerConfig.FramePart && frameHost.DirectFrameHost is Part &&
                         isReportableLayer)
                {
                    return new FrameLayerData(frameHost, null, null, PreFrameValidationError.LayerFramingIsDisabled,
                        layerConfig, frameLayerTypes, "");
                }
            }
            else if (isReportableLayer)
            {
                // The checks run in order: a missing material is reported first, then an invalid
                // override, and otherwise the layer has no configuration.
                if (layerConfig?.TmpLayerInfo?.Layer?.MaterialId == ElementId.InvalidElementId)
                {
                    return new FrameLayerData(frameHost, null, null, PreFrameValidationError.LayerHasNoMaterialAssigned,
                        layerConfig, frameLayerTypes, "");
                }
                else if (hasInvalidConfig)
                {
                    return new FrameLayerData(frameHost, null, null,
                        PreFrameValidationError.ConfigurationNameFromParameterIsInvalid,
                        layerConfig, frameLayerTypes, configNameViaParameter);
                }
                else
                {
                    return new FrameLayerData(frameHost, null, null, PreFrameValidationError.LayerHasNoConfigurationAssigned,
                        layerConfig, frameLayerTypes, "");
                }
            }

            // Non-reportable layers, such as sheathing or paneling set to "-- None --", produce no
            // entry.
            return null;
        }


        /// <summary>
        /// Asks for a configuration through the cached dialog and builds the data with it. Returns
        /// null on cancel.
        /// </summary>
        private FrameLayerData PromptToSelect(HostObjectLayerConfigVM layerConfig, FramingHost frameHost,
            FrameLayerType[] frameLayerTypes)
        {
            var frameConfigurationInfo = PromptToPick(layerConfig);
            if (frameConfigurationInfo == null)
            {
                return null;
            }

            return GetFrameLayerData(layerConfig, frameHost, frameConfigurationInfo, frameLayerTypes);
        }

        /// <summary>
        /// Builds data from a configuration the caller supplies. It skips the parameter, filter and
        /// error checks of the private overload. Returns null when the layer is not in the parent
        /// host's type or when any exception occurs, because the catch swallows it.
        /// </summary>
        public FrameLayerData GetFrameLayerData(HostObjectLayerConfigVM layerConfig, FramingHost frameHost,
            FrameConfigurationInfo layerFramingConfig, FrameLayerType[] frameLayerTypes)
        {
            try
            {
                var compoundStructureLayer =
                    layerConfig.FindInType(HostObjectUtilities.GetHostObjectType(frameHost.ParentHost));
                if (compoundStructureLayer != null)
                {
                    layerFramingConfig.IsAllTypesValid(_doc, GLOBAL_SETTINGS.GlobalBeamsCache, _globalDetails);

                    return new FrameLayerData(frameHost, compoundStructureLayer, layerFramingConfig,
                        PreFrameValidationError.Valid,
                        layerConfig, frameLayerTypes, "");
                }
            }
            catch
            {
            }

            return null;
        }


        /// <summary>
        /// Returns a cached choice for the layer type if one exists. Otherwise it shows a modal
        /// list of the configurations whose type maps from this layer type. Returns null on cancel,
        /// on an unknown selection, or on any exception.
        /// </summary>
        public FrameConfigurationInfo PromptToPick(HostObjectLayerConfigVM currentLayerConfig)
        {
            try
            {
                if (_cache.ContainsKey(currentLayerConfig.FramingLayerType))
                {
                    return _cache[currentLayerConfig.FramingLayerType];
                }

                ConfigurationType allowedFrameConfigurationType =
                    ConfigurationTypeToFrameLayerTypeMapper.MapTo(currentLayerConfig.FramingLayerType);

                var vm = new SelectItemVm()
                {
                    Items = _configRepository.Configurations.Where(x =>
                            x.Item.DefaultCommonFramingSettings.ConfigType == allowedFrameConfigurationType)
                        .Select(x => new DisplayModel(x.Item.GUID, x.Item.ConfigurationName)).ToList()
                };

                // The current assignment is preselected only if it still exists in the repository.
                if (_configRepository.Configurations.Any(config => config.Item.GUID == currentLayerConfig.ConfigurationGUID))
                {
                    vm.SelectedId = currentLayerConfig.ConfigurationGUID;
                }

                var win = new SelectValueWithCombobox();
                win.Title = Localization.GetString("buttonSelect");
                win.DataContext = vm;

                win.LabelSelectValue.Text = Localization.GetString("globalCaptionSelectFramingConfig");
                bool state = false;
                // The progress window is hidden while the dialog is open. The finally block shows
                // it again even if ShowDialog throws, but only if it was visible before.
                if (Progress.IsShown)
                {
                    state = true;
                    Progress.Hide(false);
                }

                bool? isSelected;
                try
                {
                    isSelected = win.ShowDialog();
                }
                finally
                {
                    if (state)
                    {
                        Progress.Show(false);
                    }
                }

                if (isSelected == true)
                {
                    var config = _configRepository.Configurations.FirstOrDefault(x => x.Item.GUID == vm.SelectedId)?.Item;
                    if (config != null)
                    {
                        // Dictionary.Add throws on a duplicate key, so the key is checked before
                        // the choice is stored.
                        if (!_cache.ContainsKey(currentLayerConfig.FramingLayerType))
                        {
                            _cache.Add(currentLayerConfig.FramingLayerType, config);
                        }
                    }

                    return config;
                }
            }
            catch
            {
            }


            return null;
        }
    }
}
