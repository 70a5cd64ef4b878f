/*
 * Frames several hosts in turn with the configurations their types assign to the asked layer roles.
 * For each host, LayersToFrameProvider gives the layers to frame with their configurations; each
 * valid layer gets its frame (the one standing on that layer, or a new one), takes the layer's
 * configuration as its defaults and is built by FramingUpdater, each frame in its own transaction
 * group under a progress bar, as MultiHostFrameUpdater runs its updates. Layers the provider
 * reports as not frameable are skipped. Cancelling rolls back the current frame's group and stops.
 * Written from its callers (SimilarHostFramer, AssemblyFramer).
 */
using System.Collections.Generic;
using System.Linq;
using Ac.Mui;
using LanmeNo.ElementUtils;
using LanmeNo.ProgressBar;
using LanmeNo.Revit.Extentions.InsertElements;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update;
using LanmeNo.Revit.FramingExtensions4D.Classes.Profile;
using LanmeNo.Revit.FramingExtensions4D.Classes.XmlConfigurations;
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices
{
    public class MultiHostFramingService
    {
        private readonly UIDocument _uiDoc;
        private readonly Document _doc;

        public MultiHostFramingService(UIDocument uiDoc)
        {
            _uiDoc = uiDoc;
            _doc = uiDoc.Document;
        }

        /// <summary>
        /// Frames the two layer roles; FrameLayerType.INVALID stands for "no second role".
        /// </summary>
        public Result FrameHostObjectsTwoLayers(List<FramingHost> hosts, FrameLayerType firstLayer, FrameLayerType secondLayer)
        {
            return FrameHostObjects(hosts, new[] { firstLayer, secondLayer }.Where(x => x != FrameLayerType.INVALID).Distinct().ToArray());
        }

        /// <summary>
        /// Succeeded when at least one layer was framed, Cancelled when the user stopped, Failed otherwise.
        /// </summary>
        public Result FrameHostObjects(List<FramingHost> hosts, FrameLayerType[] layerTypes)
        {
            var result = Result.Failed;
            try
            {
                if (hosts == null || hosts.Count == 0 || layerTypes == null || layerTypes.Length == 0)
                {
                    return result;
                }
                GLOBAL_SETTINGS.GlobalBeamsCache ??= DefaultSettingsUtilities.InitMaterialClassTypes(_doc, true);
                GLOBAL_SETTINGS.GlobalDetailsStatic ??= DefaultSettingsUtilities.InitMaterialClassTypes(_doc, false);
                var provider = new LayersToFrameProvider(_doc, WallPlusConfigRepository.GetCachedConfigurationsRepository(true), GLOBAL_SETTINGS.GlobalDetailsStatic);

                Progress.Show(Localization.GetString("messageCreatingFrame"), true, false);
                Progress.ShowCancelButton();
                var count = 0;
                foreach (var host in hosts.Where(x => x != null))
                {
                    Progress.SetStatus(string.Format("{0} / {1}", ++count, hosts.Count));
                    foreach (var layerData in provider.GetLayersToFrame(host, layerTypes).Where(x => x.IsValid && x.Layer != null))
                    {
                        if (!FrameLayer(layerData))
                        {
                            return Result.Cancelled;
                        }
                        result = Result.Succeeded;
                    }
                    if (hosts.Count > 1)
                    {
                        DocumentRefreshUtils.RefreshActiveView(_uiDoc);
                    }
                }
            }
            catch
            {
            }
            finally
            {
                if (Progress.IsShown)
                {
                    Progress.Hide(true);
                }
            }
            return result;
        }

        /// <summary>The host's frame on the layer, or a new frame of the layer on the host.</summary>
        internal static TotalFrame FrameOnLayerOrNew(Document doc, FramingHost host, FrameLayerData layerData)
        {
            return host.GetTotalFrameFromElement(layerData.Layer) ?? new TotalFrame
            {
                LayerInfo = new HostObjectLayerForConfig(doc, layerData.Layer),
                CommonWallFrameInfo = new CommonFrameInfo { WallUID = host.UniqueId, FrameV = new FrameVectors(host) }
            };
        }

        /// <summary>
        /// Builds one layer's frame; false when the user cancelled (this frame's group is rolled back).
        /// </summary>
        private bool FrameLayer(FrameLayerData layerData)
        {
            var host = layerData.FrameHost;
            var frame = FrameOnLayerOrNew(_doc, host, layerData);
            // The layer's configuration replaces the frame's defaults as they are (not merged with
            // the stud distances the frame had).
            frame.SetDefault(layerData.FramingConfiguration, true, true, true);

            GlobalTransaction.CommitOnlyTransaction();
            var transactionGroup = new TransactionGroup(_doc);
            try
            {
                transactionGroup.Start(global::LanmeNo.Utilities.AppDomainUtils.ConfigAppDomain.GetComponentDisplayName() + "Inner");
            }
            catch
            {
            }
            GlobalTransaction.CommitTransactionWallPlus();
            try
            {
                new FramingUpdater(host, frame).UpdateFrame(frame, false);
            }
            catch
            {
            }
            GlobalTransaction.CommitTransactionWallPlus();

            var cancelled = Progress.IsShown && Progress.WasTerminatedByUser;
            try
            {
                if (cancelled)
                {
                    transactionGroup.RollBack();
                }
                else
                {
                    transactionGroup.Assimilate();
                }
            }
            catch
            {
            }
            return !cancelled;
        }
    }
}
