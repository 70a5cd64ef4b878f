/*
 * Re-splits one sheathing/paneling part around openings with the configuration the user edited
 * (ModifySheathingPanelingOpenings). Works as the part splitter does for one part: the part is reset
 * to its most parent part and split again; the openings given to Modify take the edited
 * configuration's opening settings, every other opening keeps the settings the part's last split
 * stored for it on this layer.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using LanmeNo.ElementUtils;
using LanmeNo.ElementUtils.PartUtilities;
using LanmeNo.Revit.FramingExtensions4D.Classes.Assembly.CreateUpdate.Parts;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.Extentions.InsertElements;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using LanmeNo.Revit.FramingExtensions4D.Classes.Selection;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using LanmeNo.Revit.FramingExtensions4D.Forms.PartConfiguration.Model;
using LanmeNo.Revit.FramingExtensions4D.Forms.PartConfiguration.VM;
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
using LanmeNo.Utilities;
using Tallenex.Revit.Framing4D.UI.ViewModels.FrameHostTypes;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Parts.Split.Modify
{
    public class ModifyOpeningsPartSplit : PartSplitter
    {
        private readonly Part _part;
        private readonly HostObject _host;
        private HashSet<string> _openingGuids = new HashSet<string>();
        private List<OpeningInfoForPersistence> _keptOpenings;

        /// <param name="opening">The opening picked first; the openings re-split are the ones given to Modify.</param>
        public ModifyOpeningsPartSplit(UIDocument uiDoc, Part part, FrameOpening opening) : base(uiDoc.Document)
        {
            _part = part;
            _host = part.GetPartParent() as HostObject;
            if (_host == null)
                return;
            var frameHost = new WallAndFrames(_host).FrameHost;
            Layer = AssemblyPartsByConfigUtilities.GetSheathingPartsWithLinkInfo(frameHost)
                .Find(x => x.Parts.Any(p => p.Id == part.Id));

            SelectedFrameHostLayersConfig =
                HostObjectAttrbutesAndLayerInfo.GetHostObjectLinkInfoUpdatedLightweightVersion(_host.GetHostObjectType());
            InitData(new List<Part> { part }, _host.GetAllParts(), frameHost);
            var layerAndParts = SheathingLayersAndParts.Find(x => x.Parts.Any(p => p.Id == part.Id));
            if (layerAndParts == null)
                return;
            var joinInfo = GetPartJoinInfo(FrameHost, GetLayersAndPartsOnSameSide(part),
                InternalSheathingLayersAndParts.Contains(layerAndParts), layerAndParts, part, true);
            OpeningPartLayerMetadata = new ModifyOpeningPartLayerMetadata(joinInfo.IsOuter, joinInfo.IsFirst,
                _startJoinInfo, _endJoinInfo, FrameHost);
        }

        /// <summary>The part's layer with its link info (configuration) and parts; null when the part is on none.</summary>
        public LayerWithLayerLinkInfoAndParts Layer { get; }

        public bool IsPanelingLayer => Layer?.LayerWithLinkInfo?.LayerWithLinkInfo?.FramingLayerType.IsPaneling() == true;

        /// <summary>The part's layer as the configuration window shows it for an opening modification.</summary>
        public ModifyOpeningPartLayerMetadata OpeningPartLayerMetadata { get; }

        /// <summary>
        /// Resets the part and splits it again with the configuration; false when there is nothing to split
        /// with or the reset was cancelled or skipped.
        /// </summary>
        public bool Modify(PartOrSheathingConfiguration configuration, HashSet<string> openingGuids)
        {
            if (_host == null || configuration == null || !configuration.HasConfig())
                return false;
            _openingGuids = openingGuids ?? new HashSet<string>();
            var mostParentPart = _part.GetPartsMostParentPart();
            _keptOpenings = new PartSplitInfoProvider().Provide(mostParentPart)?.Openings;

            var resetPart = ResetPartsManager.ResetSinglePart(mostParentPart);
            if (resetPart == null || ResetPartsManager.IsCanceled() || ResetPartsManager.IsSkip())
                return false;
            GlobalTransaction.CommitTransactionWallPlus();
            DocumentRefreshUtils.RegenerateWithRefreshActiveView(Doc);

            InitData(new List<Part> { resetPart }, _host.GetAllParts(), FrameHost);
            FramesInHost = TotalFrameUtils.GetTotalFramesFromElement(_host);
            CurrentSplittingLayer = SheathingLayersAndParts.Find(x => x.Parts.Any(p => p.Id == resetPart.Id));
            if (CurrentSplittingLayer == null)
                return false;
            var joinInfo = GetPartJoinInfo(FrameHost, GetLayersAndPartsOnSameSide(resetPart),
                InternalSheathingLayersAndParts.Contains(CurrentSplittingLayer), CurrentSplittingLayer, resetPart);
            OffsetPart(resetPart, configuration, joinInfo, FrameHost.Fv.LeftToRight);
            DocumentRefreshUtils.RegenerateWithRefreshActiveView(Doc);
            GlobalTransaction.CommitTransactionWallPlus();
            return true;
        }

        /// <summary>The edited configuration's settings for the openings being modified, the kept ones for the rest.</summary>
        protected override OpeningWidthSettings GetOpeningSettings(SheathingOpeningType sheathingOpeningType,
            Dictionary<SheathingOpeningType, SheathingOpeningLayerSettings> layerOffsets, double openingWidth, string openingUId)
        {
            var kept = _openingGuids.Contains(openingUId ?? string.Empty)
                ? null
                : _keptOpenings?.Find(x => x.OpeningUid == openingUId)?.Layers
                    ?.FirstOrDefault(x => x.LayerIndex == CurrentSplittingLayer.Layer.LayerIndex)?.Settings;
            if (kept == null)
                return base.GetOpeningSettings(sheathingOpeningType, layerOffsets, openingWidth, openingUId);
            OpeningsForPersistence.Add(openingUId, CurrentSplittingLayer.Layer.LayerIndex, kept);
            return kept;
        }
    }
}
