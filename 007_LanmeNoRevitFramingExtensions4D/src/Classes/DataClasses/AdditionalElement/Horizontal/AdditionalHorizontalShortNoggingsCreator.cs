/*
 * Works out the short horizontal noggings for one additional-element segment and creates or
 * updates their Revit beams. Opening boxes are read once in the constructor and reused for every
 * segment. For each segment, the insert line is resolved first and the segment's data is
 * initialised. The short pieces along that line come from the two-array nogging calculation.
 * Nested child data is then grown or shrunk so each piece has its own data, and each piece is
 * built by a new HorizontalAdditionalNoggingCustomUpdater. Any exception is caught inside each
 * method and discarded, so callers never see a failure.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using LanmeNo.ElementUtils;
using LanmeNo.Geometry;
using LanmeNo.ProgressBar;
using LanmeNo.Revit.Extentions.Calculate.Intersections;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Nogging;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Studs;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Horizontal
{
    /// <summary>
    /// Holds the document, frame manager and updater shared by every Create and Update call on one
    /// frame host.
    /// </summary>
    public class AdditionalHorizontalShortNoggingsCreator
    {
        readonly Document _doc;
        readonly FramingHost _currentHostObject;
        readonly WallFramingManager _frameManager;
        readonly FramingUpdater _framingUpdater;

        /// <summary>
        /// Opening boxes from the frame manager, used both to calculate the pieces and to let each
        /// updater drop beams that cross an opening.
        /// </summary>
        readonly List<OrientedXYZBox> _openignBoxes;
        /// <summary>
        /// Opening boxes at their real height, passed only to the nogging calculation alongside the
        /// ordinary boxes.
        /// </summary>
        readonly List<OrientedXYZBox> _openingBoxesRealHeight;
        public AdditionalHorizontalShortNoggingsCreator(FramingHost currentHostObject, WallFramingManager frameManager, FramingUpdater framingUpdater)
        {
            this._currentHostObject = currentHostObject;
            _doc = this._currentHostObject.Document;
            this._frameManager = frameManager;
            this._framingUpdater = framingUpdater;
            bool isLarger;
            // The isLarger output of GetOpeningBoxesRealHeight is not read here.
            _openingBoxesRealHeight = FrameBoxes.GetOpeningBoxesRealHeight(framingUpdater._frameManager, out isLarger);
            this._openignBoxes = _frameManager.GetOpeningBoxes(false);
        }

        /// <summary>
        /// Checks for user cancellation before delegating to the overload that takes a frame
        /// manager, using the manager stored at construction.
        /// </summary>
        public void Create(AdditionalElementCreateData currentSegment, AdditionalElementCreateData mainSegment, int number)
        {
            try
            {
                if (Progress.IsShown && Progress.WasTerminatedByUser)
                {
                    return;
                }
                Create(currentSegment, mainSegment, _frameManager);
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Full create/update pass for one segment: nothing happens when no insert line can be
        /// resolved, and cancellation is checked again after that lookup.
        /// </summary>
        public void Create(AdditionalElementCreateData currentSegment, AdditionalElementCreateData mainSegment,
            WallFramingManager frameManager)
        {
            try
            {
                Line insertLine = AdditionalHorizontalLongNoggingsCreator.GetInsertLine(currentSegment, frameManager);
                if (insertLine != null)
                {
                    if (Progress.IsShown && Progress.WasTerminatedByUser)
                    {
                        return;
                    }
                    // Create Additional element if not exists
                    HorizontalAdditionalNoggingCustomUpdater
                        .InitAdditionalIfEmpty(currentSegment, insertLine, frameManager.Frame);

                    // The beam count of the main segment's block definition decides how many beams
                    // each piece's profile curve is set up for, both here and for nested children
                    // in SyncCount.
                    var connectionBeamCount = mainSegment.NoggingSettings.Block.Block.Definition.GetTotalBeamCount();
                    UtilsWallPlus.RemoveAddSegmentFramingBeams(currentSegment.CreatedSegment.ProfileCurve, connectionBeamCount,
                        _doc);

                    // The level for every new beam is taken from the beam at the segment's start.
                    var level = LevelUtils.GetLevel(currentSegment.StartSegment.SegmentBeam);

                    // Pieces without a usable profile curve are dropped before counting, so the
                    // nested list is sized only for pieces that will actually be built.
                    var sorted = CalculateAdditionalElements(currentSegment.NoggingSettings, insertLine).Where(x => x.ProfileCurve?.GetCurve() != null).ToList();

                    // The first piece reuses currentSegment itself, so only Count - 1 nested
                    // entries are needed; for example, 3 pieces need 2 nested entries.
                    SyncCount(currentSegment, sorted.Count - 1, connectionBeamCount, frameManager, insertLine);
                    var index = 0;
                    foreach (var segment in sorted)
                    {
                        var insertCurve = segment.ProfileCurve.GetCurve();

                        // Piece 0 writes into currentSegment and piece n writes into
                        // NestedElements[n - 1], which keeps each piece's beams tied to the same
                        // data object between runs.
                        var mainElementToGetDataFrom = currentSegment;
                        if (index > 0)
                        {
                            mainElementToGetDataFrom = currentSegment.NestedElements[index - 1];
                        }

                        // A fresh updater is built per piece because the start and end joined
                        // elements differ from piece to piece.
                        var updater = new HorizontalAdditionalNoggingCustomUpdater(frameManager, _doc, mainSegment.NoggingSettings, level, _openignBoxes,
                            segment.JoinsToOnEnd, segment.JoinsToOnStart);
                        updater.CreateUpdate(mainElementToGetDataFrom, mainSegment, insertCurve);

                        index++;

                    }

                }
            }
            catch (Exception)
            {


            }

        }

        /// <summary>
        /// Makes currentSegment.NestedElements hold exactly virtualNoggingsCount entries. It adds
        /// new children at the end or deletes the surplus ones from the end.
        /// </summary>
        private void SyncCount(AdditionalElementCreateData currentSegment, int virtualNoggingsCount,
            int customConnectionBeamCount, WallFramingManager frameManager, Curve additionalElementCurve)
        {
            try
            {
                if (currentSegment.NestedElements == null)
                {
                    currentSegment.NestedElements = new List<AdditionalElementCreateData>();
                }
                if (currentSegment.NestedElements.Count != virtualNoggingsCount)
                {
                    if (currentSegment.NestedElements.Count < virtualNoggingsCount)
                    {
                        // New children are initialised without being registered in the additional
                        // elements manager, since they live only inside their parent's nested
                        // list.
                        for (int i = currentSegment.NestedElements.Count; i < virtualNoggingsCount; i++)
                        {
                            AdditionalElementCreateData c = new AdditionalElementCreateData(currentSegment);
                            currentSegment.NestedElements.Add(c);
                            HorizontalAdditionalNoggingCustomUpdater.InitAdditionalIfEmpty(c, additionalElementCurve as Line, frameManager.Frame, false);
                            UtilsWallPlus.RemoveAddSegmentFramingBeams(c.CreatedSegment.ProfileCurve, customConnectionBeamCount, _doc);
                        }
                    }
                    else
                    {
                        // Surplus entries are removed from the end, and their beams are deleted
                        // from the document first; for example, with 4 entries and 2 needed,
                        // indices 3 and then 2 go.
                        for (int i = currentSegment.NestedElements.Count - 1; i >= virtualNoggingsCount; i--)
                        {
                            DocumentUtils.Delete(currentSegment.NestedElements[i].CreatedSegment.GetAllBeams(_doc), _doc);
                            currentSegment.NestedElements.RemoveAt(i);
                        }
                    }
                }
            }
            catch (Exception)
            {


            }
        }
        /// <summary>
        /// Rebuilds the segment when its insert line still resolves. Otherwise it queues the
        /// segment in deleteThese so the caller can remove it.
        /// </summary>
        public void Update(AdditionalElementCreateData mainGroupSegment, AdditionalElementCreateData currentSegment, ref List<AdditionalElementCreateData> deleteThese)
        {
            try
            {
                var line = AdditionalHorizontalLongNoggingsCreator.GetInsertLine(currentSegment, _frameManager);
                if (line != null)
                {
                    Create(currentSegment, mainGroupSegment, 1);
                }
                else
                {
                    deleteThese.Add(currentSegment);
                }
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Builds a TwoArrayNoggingsManager from the nogging settings and frame data, then asks it
        /// for the pieces needed along the insert curve. If an exception occurs, the list built so
        /// far is returned, which is empty when the failure came before the calculation.
        /// </summary>
        private List<HorizontalFrameSegment> CalculateAdditionalElements(NoggingSettings additionalElementsCreateInfo, Curve inserCurve)
        {
            var sorted = new List<HorizontalFrameSegment>();
            try
            {
                var customJoiner = new TwoArrayNoggingsManager(
                    new NoggingsManager(additionalElementsCreateInfo),
                    _frameManager.FrameHost,
                    _framingUpdater.GetFramePolygon(), 
                    _frameManager.Frame, 
                    _frameManager.Frame.GetConfigurationType()
                    );
                customJoiner.InitData(_frameManager.FrameHostProfile, _openignBoxes, _openingBoxesRealHeight, _frameManager, _framingUpdater);
                sorted = customJoiner.CalculateNeededNoggings(inserCurve);
                // Skip segments with missing join data
                sorted = sorted.FindAll(x => x.JoinsToOnStart != null && x.JoinsToOnEnd != null).ToList();
            }
            catch (Exception)
            {

            }

            return sorted;
        }
    }
}
