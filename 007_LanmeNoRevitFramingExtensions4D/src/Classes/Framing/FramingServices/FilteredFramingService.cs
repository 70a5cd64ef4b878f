/*
 * Frames hosts again with one framing configuration, filtered to the frames the caller holds. The
 * layers each host gives that configuration come from ApplyLayersToFrameProvider (the layers of the
 * configuration's type, else of its depth). For the host of the given WallAndFrames only the layers
 * it has a frame on are framed, each with that frame; another host's layer takes the frame standing
 * on it, or a new one. Each frame takes the configuration as its defaults and is built by
 * FramingUpdater inside the caller's shared transaction, committed after each frame. Written from
 * its caller (OpeningConfigurationApplyManager, which reframes the host of a picked opening with
 * the framing window's configuration and goes on with the first frame it gets back).
 */
using System.Collections.Generic;
using System.Linq;
using LanmeNo.Revit.Extentions.InsertElements;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update;
using LanmeNo.Revit.FramingExtensions4D.Classes.Profile;
using LanmeNo.Revit.FramingExtensions4D.Classes.Selection;
using LanmeNo.Revit.FramingExtensions4D.Classes.XmlConfigurations;
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices
{
    public class FilteredFramingService
    {
        private readonly Document _doc;
        private readonly FrameConfigurationInfo _framingConfiguration;
        private readonly WallAndFrames _wallAndFrames;

        /// <summary>
        /// ByFramingConfig (the one pick mode) frames with the configuration given; the opening
        /// window (the one source) frames as any other.
        /// </summary>
        public FilteredFramingService(UIDocument uiDoc, FrameConfigurationInfo framingConfiguration,
            ConfigurationPickMode pickMode, WallAndFrames wallAndFrames, ApplyFramingConfigurationSource source)
        {
            _doc = uiDoc.Document;
            _framingConfiguration = framingConfiguration;
            _wallAndFrames = wallAndFrames;
        }

        /// <summary>
        /// Succeeded when at least one frame was built (frames holds them in the hosts' order),
        /// Failed otherwise.
        /// </summary>
        public Result FrameLayers(out List<TotalFrame> frames, List<FramingHost> hosts)
        {
            frames = new List<TotalFrame>();
            if (_framingConfiguration == null || hosts == null)
            {
                return Result.Failed;
            }
            try
            {
                GLOBAL_SETTINGS.GlobalBeamsCache ??= DefaultSettingsUtilities.InitMaterialClassTypes(_doc, true);
                GLOBAL_SETTINGS.GlobalDetailsStatic ??= DefaultSettingsUtilities.InitMaterialClassTypes(_doc, false);
                var provider = new ApplyLayersToFrameProvider(_doc, WallPlusConfigRepository.GetCachedConfigurationsRepository(true), GLOBAL_SETTINGS.GlobalDetailsStatic);
                foreach (var host in hosts.Where(x => x != null))
                {
                    foreach (var layerData in provider.GetLayersToFrame(host, _framingConfiguration).Where(x => x.IsValid && x.Layer != null))
                    {
                        var frame = GetFrame(host, layerData);
                        if (frame == null)
                        {
                            continue;
                        }
                        frame.SetDefault(layerData.FramingConfiguration, true, true, true);
                        GlobalTransaction.CommitTransactionWallPlus();
                        try
                        {
                            new FramingUpdater(host, frame).UpdateFrame(frame, false);
                        }
                        catch
                        {
                        }
                        GlobalTransaction.CommitTransactionWallPlus();
                        frames.Add(frame);
                    }
                }
            }
            catch
            {
            }
            return frames.Any() ? Result.Succeeded : Result.Failed;
        }

        /// <summary>
        /// The frame of the held WallAndFrames on the layer (null, so the layer is left out, when
        /// it has none there); for other hosts the frame on the layer or a new one.
        /// </summary>
        private TotalFrame GetFrame(FramingHost host, FrameLayerData layerData)
        {
            if (_wallAndFrames?.FrameHost != null && _wallAndFrames.FrameHost.UniqueId == host.UniqueId)
            {
                return _wallAndFrames.Frames.FirstOrDefault(x => LayerComparer.IsEqual(_doc, x.LayerInfo, layerData.Layer));
            }
            return MultiHostFramingService.FrameOnLayerOrNew(_doc, host, layerData);
        }
    }
}
