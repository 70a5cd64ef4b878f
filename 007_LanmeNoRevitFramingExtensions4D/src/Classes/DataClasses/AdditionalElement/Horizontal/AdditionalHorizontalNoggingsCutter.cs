/*
 * Cuts the beams of a frame's horizontal additional elements against the frame's vertical beams
 * and its opening elements. A full Cut() gathers these targets once and caches them in two fields,
 * while the per-element overload reloads them by default. The cut itself is done by
 * CustomConnectionDoubleCutSettingsCutterWithSplitBeams, set up with the connection block of the
 * element's group main segment.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using LanmeNo.CollectionExtensions;
using LanmeNo.ElementUtils;
using LanmeNo.Geometry;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Cut;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Cut.FrameCutters;
using LanmeNo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;


namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Horizontal
{
    public class AdditionalHorizontalNoggingsCutter
    {
        private readonly TotalFrame _frame;
        private readonly Document _doc;

        /// <summary>
        /// Cached between calls: frame beams whose location vector is parallel to the frame's
        /// bottom-to-top vector.
        /// </summary>
        List<FamilyInstance> _toCutAgainst;

        /// <summary>
        /// Opening elements that are cut with a void, cached together with _toCutAgainst.
        /// </summary>
        List<FamilyInstance> _openingElementsToCuttingWithVoid;
        public AdditionalHorizontalNoggingsCutter(TotalFrame frame, Document doc)
        {
            _frame = frame;
            _doc = doc;
        }

        /// <summary>
        /// Does nothing when the manager or its list is null or empty. Targets are loaded once for
        /// all elements. An exception ends the loop and is swallowed, so the remaining elements
        /// stay uncut.
        /// </summary>
        public void Cut()
        {
            try
            {
                if (_frame.AdditionalElementsManager?.Horizontal?.Any() ?? false)
                {
                    _toCutAgainst = GetBeamsToCutAgainst(_frame, _doc);
                    _openingElementsToCuttingWithVoid = NoggingCutter.GetOpeningElementsToCutWithVoid(_frame, _doc);
                    foreach (AdditionalElementCreateData currentSegment in _frame.AdditionalElementsManager.GetAllHorizontal())
                    {
                        Cut(currentSegment, false);
                    }
                }
            }
            catch { }
        }
        /// <summary>
        /// With initBeams false, the cached lists from an earlier load are used, and they are null
        /// if nothing has loaded them yet.
        /// </summary>
        public void Cut(AdditionalElementCreateData currentSegment, bool initBeams = true)
        {
            if (initBeams)
            {
                _toCutAgainst = GetBeamsToCutAgainst(_frame, _doc);
                _openingElementsToCuttingWithVoid = NoggingCutter.GetOpeningElementsToCutWithVoid(_frame, _doc);
            }
            CutHorizontalAdditionalNoggings(currentSegment, _toCutAgainst);
        }
        private void CutHorizontalAdditionalNoggings(AdditionalElementCreateData currentSegment, List<FamilyInstance> allFrameBeamsToCutAgainstNoggings)
        {
            try
            {
                // The element's own beams are the ones cut; with none, nothing is done.
                List<FamilyInstance> plates = currentSegment?.GetAllBeams(_doc, false);
                if (plates?.Any() ?? false)
                {
                    _ = allFrameBeamsToCutAgainstNoggings.Except(plates, new ElementComparer<FamilyInstance>()).ToList();
                    NoggingCutter.NullifyExtensionsIfSteelTool(plates);

                    CustomConnectionBase cb = GetCustomConnectionBlock(currentSegment);
                    // One global setting feeds both flags of the cutter.
                    bool cutOnceArray = GLOBAL_SETTINGS.AllowSeparateCutsOnEnd;
                    new CustomConnectionDoubleCutSettingsCutterWithSplitBeams(_frame, _doc, cb, currentSegment.CreatedSegment.ProfileCurve.FramingBeamsMngr.FramingBeams, plates, allFrameBeamsToCutAgainstNoggings, _openingElementsToCuttingWithVoid, cutOnceArray, cutOnceArray).Cut();
                }
            }
            catch { }
        }
        /// <summary>
        /// Takes the block from the group's main segment, so all members of a group are cut with
        /// one connection. For an ungrouped element, the lookup returns the element itself.
        /// </summary>
        private CustomConnectionBase GetCustomConnectionBlock(AdditionalElementCreateData currentSegment)
        {
            AdditionalElementCreateData mainGroupAdditionHor = AdditionalHorizontalGroupUpdater.GetMainGroupElementAdditionHorizontal(currentSegment, _frame);
            if (mainGroupAdditionHor != null)
            {
                return mainGroupAdditionHor.NoggingSettings.Block.Block;
            }
            return currentSegment.NoggingSettings.Block.Block;
        }
        #region Statics
        /// <summary>
        /// Keeps only the frame beams whose location-curve vector matches the frame's bottom-to-top
        /// vector in either direction.
        /// </summary>
        private static List<FamilyInstance> GetBeamsToCutAgainst(TotalFrame frame, Document doc)
        {
            return frame?.GetAllFrameBeams(doc, true, false)?.FindAll(x => VectorUtils.IsVectorsEqualAnySide(LocationUtils.GetVectorOfElementLocationCurve(x), frame.CommonWallFrameInfo.FrameV.BottomToTop));
        }

        #endregion
    }
}
