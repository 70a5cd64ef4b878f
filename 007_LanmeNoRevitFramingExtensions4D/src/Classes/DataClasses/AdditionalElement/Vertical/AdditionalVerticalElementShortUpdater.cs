/*
 * Re-runs the post-edit steps of a wall frame whose vertical additional elements changed, then
 * cuts those elements against the frame. The updater works in order: it commits the wall
 * transaction, copes top-to-bottom beams, copes bridging and nogging, refreshes the bracing, cuts
 * support studs, sets the slope and fills beam formulas, then persists the frame on its host. The
 * cutter gathers the frame's beams and opening elements once per batch in fields, then cuts each
 * segment's beams against them with a double cut built from that segment's block settings. Errors
 * are swallowed, and only the updater reports failure, through its return value.
 */
using LanmeNo.ElementUtils;
using LanmeNo.Revit.Extentions.Calculate.Intersections;
using LanmeNo.Revit.Extentions.InsertElements;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Bracing.Brace;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Cut;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Cut.FrameCutters;
using Autodesk.Revit.DB;
using System.Collections.Generic;
using System.Linq;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Vertical
{
    public class AdditionalVerticalElementShortUpdater : IFrameUpdate
    {
        private readonly WallFramingManager _frameManager;
        private readonly List<OrientedXYZBox> _openingBoxes;

        public AdditionalVerticalElementShortUpdater(WallFramingManager frameManager, List<OrientedXYZBox> openingBoxes)
        {
            _frameManager = frameManager;
            _openingBoxes = openingBoxes;
        }

        /// <summary>
        /// Returns false if either of the two try blocks threw; true means both stages finished
        /// without an exception.
        /// </summary>
        public bool Update(TotalFrame frame)
        {
            var success = true;
            try
            {
                var doc = _frameManager.FrameHost.Document;
                GlobalTransaction.CommitTransactionWallPlus();

                // Coping between top and bottom plates runs only when the tools setting enables
                // it.
                if (frame.CommonWallFrameInfo.ToolsSettings.UseCopingOrCutting)
                    frame.CopeBeamsBetweenTopAndBottom(doc);

                frame.CopeBridgingAndNogging(doc, _frameManager.Frame.GetAllFrameBeamsParticipatingInNoggingsCut(doc));

                // Bracing is refreshed only when a bracing manager exists and holds at least one
                // brace.
                if (frame.BracingManager?.Braces != null && frame.BracingManager.Braces.Count > 0)
                {
                    new BraceUpdater(_frameManager)
                        .UpdateBracing(_frameManager.Frame, _openingBoxes);
                }

                // A failure while cutting support studs is swallowed here, so the slope and
                // formula steps below still run and success stays true.
                try
                {
                    frame.CutSupportStuds(doc, frame.GetAllFrameBeamsParticipatingInNoggingsCut(doc), frame.GetTopBottomPlateBeamsForCoping(doc, true, true));
                }
                catch  { }

                SlopeAngleCalculator.SetSlopeWithGround(_frameManager, doc);
                BeamAutoParameterFiller.AutoCalculateFormulas(doc, frame, frame.GetAllAditionalElementsVerticalAndHorizontal(doc), _frameManager.DatumPlane.LeftToRight, CalculateFormulasForEnds.Both, true);

            }
            catch { success = false; }

            // This runs in its own try, so the frame is still persisted and the layer width
            // applied even when the first stage failed.
            try
            {
                frame.PersistOn(_frameManager.FrameHost, frame.LayerInfo.MainLayer);
                _frameManager.SetCurrentlayerWidthToVerticalBeams();
            }
            catch { success = false; }
            return success;
        }
    }

    /// <summary>
    /// Cuts the beams of each vertical additional element against the rest of the frame and against
    /// opening elements that cut with a void.
    /// </summary>
    public class VerticalBlockDoubleCutCutter
    {
        private readonly TotalFrame _frame;
        private readonly Document _doc;
        /// <summary>
        /// Filled by Cut, CutSupports or Cut(segment, true), and reused by calls that pass
        /// initBeams as false, so those calls depend on an earlier fill.
        /// </summary>
        private List<FamilyInstance> _toCutAgainst;
        private List<FamilyInstance> _openingElementsToCuttingWithVoid;

        public VerticalBlockDoubleCutCutter(TotalFrame frame, Document doc)
        {
            _frame = frame;
            _doc = doc;
        }

        public void Cut()
        {
            try
            {
                // Both lists are fetched once before the loop, and each segment then reuses them
                // instead of querying the document again.
                if (_frame.AdditionalElementsManager?.Vertical?.Any() == true)
                {
                    _toCutAgainst = GetBeamsToCutAgainst(_frame, _doc);
                    _openingElementsToCuttingWithVoid = NoggingCutter.GetOpeningElementsToCutWithVoid(_frame, _doc);
                    foreach (var supportStudData in _frame.AdditionalElementsManager.Vertical)
                    {
                        Cut(supportStudData, false);
                    }
                }
            }
            catch { }
        }
        /// <summary>
        /// Same as Cut, but it walks the vertical support studs instead of the vertical additional
        /// elements.
        /// </summary>
        public void CutSupports()
        {
            try
            {
                if (_frame.AdditionalElementsManager?.VerticalSupportStuds?.Any() == true)
                {
                    _toCutAgainst = GetBeamsToCutAgainst(_frame, _doc);
                    _openingElementsToCuttingWithVoid = NoggingCutter.GetOpeningElementsToCutWithVoid(_frame, _doc);
                    foreach (var supportStudData in _frame.AdditionalElementsManager.VerticalSupportStuds)
                    {
                        Cut(supportStudData, false);
                    }
                }
            }
            catch { }
        }
        /// <summary>
        /// With initBeams true, the cached lists are fetched again before this single segment is
        /// cut.
        /// </summary>
        public void Cut(AdditionalVerticalCreateData currentSegment, bool initBeams = true)
        {
            if (initBeams)
            {
                _toCutAgainst = GetBeamsToCutAgainst(_frame, _doc);
                _openingElementsToCuttingWithVoid = NoggingCutter.GetOpeningElementsToCutWithVoid(_frame, _doc);
            }
            CutHorizontalAdditionalNoggings(currentSegment, _toCutAgainst);
        }

        private void CutHorizontalAdditionalNoggings(AdditionalVerticalCreateData currentSegment, List<FamilyInstance> allFrameBeamsToCutAgainstNoggings)
        {
            try
            {
                var beams = currentSegment?.CreatedSegment.GetAllBeams(_doc);
                if (beams != null && beams.Any())
                {
                    // The segment's own beams are removed from the targets so none is cut against
                    // itself. For example, 20 frame beams with 2 in this segment leave 18 targets.
                    var toCutAgainst = allFrameBeamsToCutAgainstNoggings.Except(beams, new ElementComparer<FamilyInstance>()).ToList();
                    NoggingCutter.NullifyExtensionsIfSteelTool(beams);
                    CustomConnectionCutterDoubleCutSettingsFactory.Create(currentSegment.Settings.Block, beams, toCutAgainst, _openingElementsToCuttingWithVoid, false).Cut();
                }
            }
            catch { }
        }


        /// <summary>
        /// Returns null when frame is null.
        /// </summary>
        private static List<FamilyInstance> GetBeamsToCutAgainst(TotalFrame frame, Document doc)
        {
            return frame?.GetAllFrameBeams(doc, true, false);
        }
    }
}
