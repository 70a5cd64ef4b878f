/*
 * Builds the list of frame layer entries for one framing host by matching the host type's layer
 * configuration against the frame layer type set in the framing configuration. The public
 * GetLayersToFrame loads or creates that host type configuration and asks the private overload for
 * matching layer configs. It then turns each match into a FrameLayerData through
 * GetFrameLayerData. Walls are matched by layer type, with a fallback to the configured depth; any
 * other direct host is treated as a part and matched by its part layer. When nothing usable is
 * found, the result holds a single entry flagged NoLayerTypeInWallType.
 */
using Tallenex.Revit.Framing4D.UI.ViewModels.FrameHostTypes;
using LanmeNo.CompoundStructureExtensions.Classes;
using LanmeNo.ElementUtils;
using LanmeNo.Revit.FramingExtensions4D.Classes.Configuration.ConfigurationFilters;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Host;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using LanmeNo.Revit.FramingExtensions4D.Classes.XmlConfigurations;
using LanmeNo.Revit.FramingExtensions4D.Frame;
using LanmeNo.Utilities;
using Autodesk.Revit.DB;
using System.Collections.Generic;
using System.Linq;
using FrameConfigurationInfo = LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.FrameConfigurationInfo;
using BeamTypesCahce = LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util.BeamTypesCahce;
using GraphicsStyle = Autodesk.Revit.DB.GraphicsStyle;
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices
{
    public class ApplyLayersToFrameProvider : LayersToFrameProvider
    {
        public ApplyLayersToFrameProvider(Document doc, WallPlusConfigRepository configRepository,
            BeamTypesCahce globalDetails)
            : base(doc, configRepository, globalDetails)
        { }

        public List<FrameLayerData> GetLayersToFrame(FramingHost frameHost, FrameConfigurationInfo framingConfiguration)
        {
            List<FrameLayerData> retList = new List<FrameLayerData>();

            var hostObjectType = HostObjectUtilities.GetHostObjectType(frameHost.ParentHost);
            // A stored lightweight configuration is preferred; when none exists, a fresh one is
            // built from the host type so the lookups below always have an object to query.
            var hostObjectConfig = HostObjectAttrbutesAndLayerInfo.GetHostObjectLinkInfoUpdatedLightweightVersion(hostObjectType);
            if (hostObjectConfig == null)
            {
                hostObjectConfig = new HostObjectAttrbutesAndLayerInfo(hostObjectType);
            }

            //get the layers from the wall
            var layers = GetLayersToFrame(frameHost, framingConfiguration, hostObjectConfig);
            if (layers == null) //null is returned if several layers match the configured depth
            {
                // Both the ambiguous case and the no-match case add this same error entry,
                // carrying the requested layer type so callers can tell which type was missing.
                retList.Add(new FrameLayerData(frameHost, null, null, PreFrameValidationError.NoLayerTypeInWallType, null, new[] { framingConfiguration.DefaultCommonFramingSettings.ConfigType.MapTo() }));
            }
            else if (layers.Any())
            {
                foreach (var layerConfig in layers)
                {
                    var frameData = GetFrameLayerData(layerConfig, frameHost, hostObjectType, framingConfiguration);
                    // Layers rejected by GetFrameLayerData are dropped without an error entry, so
                    // the result can be empty if every matched layer is filtered out.
                    if (frameData != null)
                    {
                        retList.Add(frameData);
                    }
                }
            }
            else
            {
                retList.Add(new FrameLayerData(frameHost, null, null, PreFrameValidationError.NoLayerTypeInWallType, null, new[] { framingConfiguration.DefaultCommonFramingSettings.ConfigType.MapTo() }));
            }
            return retList;
        }

        /// <summary>
        /// Returns null only when the depth fallback stays ambiguous, and an empty list when
        /// nothing matches, which lets the caller tell the two cases apart.
        /// </summary>
        private List<HostObjectLayerConfigVM> GetLayersToFrame(FramingHost selectedWall, FrameConfigurationInfo framingConfiguration,
                                                              HostObjectAttrbutesAndLayerInfo selectedWallConfig)
        {
            var retList = new List<HostObjectLayerConfigVM>();

            if (selectedWall.DirectFrameHost is HostObject)
            {
                var frameLayerType = framingConfiguration.DefaultCommonFramingSettings.ConfigType.MapTo();
                var layers = selectedWallConfig.FindInConfig(frameLayerType);

                //if it doesnt find the correct layers. look be width
                if (!layers.Any())
                {
                    // The configured depth is used only after the type lookup finds no layers; a
                    // zero depth disables this fallback and leaves the list empty.
                    var userLayerNotFoundAnswer = framingConfiguration.DefaultCommonFramingSettings.Depth;

                    if (!userLayerNotFoundAnswer.IsZero())
                    {
                        layers = selectedWallConfig.FindInConfig(userLayerNotFoundAnswer);
                        // Only layers tagged for all types or for the requested type are kept; for
                        // example, if the depth matches one "all" layer and one of the requested
                        // type, two remain and null is returned.
                        layers.RemoveAll(x => x.FramingLayerType != FrameLayerType.all && x.FramingLayerType != frameLayerType);
                        if (layers.Count > 1)
                        {
                            return null;
                        }
                    }
                }
                retList.AddRange(layers);
            }
            else
            {
                //part
                var layer = FramingPartUtils.GetPartLayer(selectedWall);
                // A part whose layer cannot be resolved adds nothing, so the list stays empty.
                if (layer != null)
                {
                    retList.Add(selectedWallConfig.FindInConfig(_doc, layer));
                }
            }
            return retList;
        }

        private FrameLayerData GetFrameLayerData(HostObjectLayerConfigVM layerConfig, FramingHost frameHost, HostObjAttributes hostObjectType, FrameConfigurationInfo layerFramingConfig)
        {
            // Wall layers need CreateWall and part layers need FramePart; any other combination
            // gives null.
            if ((layerConfig.CreateWall && frameHost.DirectFrameHost is HostObject) ||
                (layerConfig.FramePart && frameHost.DirectFrameHost is Part))
            {
                var framingConfigsFilter = FrameConfigurationsFilterVm.Get();
                // Layer types hidden in the shared configuration filter are skipped.
                if (!framingConfigsFilter.Model.IsVisible(layerConfig.FramingLayerType))
                {
                    return null;
                }

                // The layer must also exist in the host's own type; otherwise no entry is
                // produced.
                var layerOfHost = layerConfig.FindInType(hostObjectType);
                if (layerFramingConfig != null && layerOfHost != null)
                {
                    // The prepared configuration returned by the event replaces the incoming one,
                    // so the validation and the returned entry both use the value it returns.
                    layerFramingConfig = LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Types.TypesOverride.FramingConfigurationsEvents.OnFrameConfigurationPreparingForFrameOperation(layerFramingConfig, frameHost.ParentHost);

                    layerFramingConfig.IsAllTypesValid(_doc, GLOBAL_SETTINGS.GlobalBeamsCache, _globalDetails);

                    return new FrameLayerData(frameHost, layerOfHost, layerFramingConfig,
                        PreFrameValidationError.Valid, layerConfig, new[] { layerFramingConfig.DefaultCommonFramingSettings.ConfigType.MapTo() });
                }
            }
            return null;
        }
    }
}
