/*
 * Rebuilds the nogging members of a framed wall from its nogging managers. UpdateAllNoggings runs
 * the horizontal managers, then the vertical ones, and then the cut-opening ones; when a check
 * over the vertical managers says so, the vertical ones run before the horizontals instead. Each
 * manager goes through UpdateNoggings, which either hands it to NoggingsUpdater to create or
 * update its noggings, or deletes its elements. The frame, host, document and splitter are read
 * from the FramingUpdater once, in the constructor, and every call shares them. Each level
 * swallows exceptions, and the progress bar's user-cancel flag is checked between steps.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using LanmeNo.ElementUtils;
using LanmeNo.Revit.Extentions.Calculate.Intersections;
using LanmeNo.Revit.FramingExtensions4D.Classes.Bounding;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update;
using LanmeNo.Revit.FramingExtensions4D.Classes.Mark;
using LanmeNo.Revit.FramingExtensions4D.Classes.Split;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils.FrameElements.Limits;
using Ac.Mui;
using LanmeNo.Revit.FramingExtensions4D.Classes.Split.NoggingSplit;
using LanmeNo.ProgressBar;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Nogging.Service
{
    /// <summary>
    /// Several update methods are protected or virtual, so a subclass can change the order or
    /// filtering while reusing UpdateNoggings.
    /// </summary>
    public class UpdateNoggingsProcessManager
    {
        private readonly WallFramingManager _frameManager;
        protected readonly TotalFrame _frame;
        private readonly FramingHost _frameHost;
        private readonly Document _doc;
        private readonly FramingUpdater _framingUpdater;
        /// <summary>
        /// Built once and passed only to the horizontal updates; the vertical, cut-opening and
        /// vertical free paths pass null instead.
        /// </summary>
        protected AutoNoggingSplitter _autoNoggingSplitter;

        public UpdateNoggingsProcessManager(FramingUpdater framingUpdater)
        {
            _framingUpdater = framingUpdater;
            // framingUpdater is dereferenced here and on the line above, so the constructor needs
            // it to be non-null.
            _frameManager = _framingUpdater._frameManager;
            _frame = _framingUpdater._frame;
            _frameHost = _frameManager.FrameHost;
            _doc = _frameManager.FrameHost.Document;
            _autoNoggingSplitter = new AutoNoggingSplitter(framingUpdater?._frameManager);
        }

        public virtual bool UpdateAllNoggings(
            List<OrientedXYZBox> realOpeningBoxes,
            List<OrientedXYZBox> openingBoxesRealHeight,
            List<OrientedBoundingBoxFromElements> openingBoxesFromElements
        )
        {
            // The order matters because nogging placement can depend on members the other
            // orientation has already placed.
            bool shouldVerticalNoggingsBePlacedPriorToHorizontal =
                NoggingsUpdater.ShouldVerticalNoggingsBePlacedPriorToHorizontal(_frame.VerticalNoggingManagers);

            if (shouldVerticalNoggingsBePlacedPriorToHorizontal)
            {
                UpdateVerticalNoggings(realOpeningBoxes, (nm) => { return true; });
                // Returning true tells the caller that the user cancelled, not that the update
                // succeeded.
                if (Progress.IsShown && Progress.WasTerminatedByUser) { return true; }
            }

            // UpdateHorizontalNoggings returns true only when the user cancelled during its
            // manager loop.
            if (UpdateHorizontalNoggings(realOpeningBoxes, openingBoxesRealHeight, openingBoxesFromElements, (nm) => { return true; }))
            {
                return true;
            }

            if (!shouldVerticalNoggingsBePlacedPriorToHorizontal)
            {
                UpdateVerticalNoggings(realOpeningBoxes, (nm) => { return true; });
                if (Progress.IsShown && Progress.WasTerminatedByUser) { return true; }
            }

            // Cut-opening noggings run last, after the horizontal and vertical ones. A failure
            // here is swallowed, and UpdateAllNoggings still returns false.
            try
            {
                UpdateCutOpeningNoggings(realOpeningBoxes, openingBoxesRealHeight, openingBoxesFromElements);
            }
            catch
            {
            }

            // false means the run was not cancelled, even if some steps threw and were skipped.
            return false;
        }

        public bool UpdateHorizontalNoggings(
            List<OrientedXYZBox> realOpeningBoxes,
            List<OrientedXYZBox> openingBoxesRealHeight,
            List<OrientedBoundingBoxFromElements> openingBoxesFromElements,
            System.Predicate<NoggingsManager> filter
        )
        {
            // Computed once and reused for every horizontal manager in the loop below.
            var protectionBoxesCantOverlapPlates = LimiitingFrameBoxesUtils.GetProtectionBoxesCantOverlapPlates(_frame, _frameHost);

            NoggingsManagerUtils.SyncCount(_frameManager.FrameHost.Document, _frame);
            foreach (NoggingsManager nm in _frame.GetNoggingManagers(true, false, false, false))
            {
                // The try sits inside the loop, so an exception skips only the current manager and
                // the loop goes on with the next.
                try
                {
                    if (nm != null && filter(nm) == true)
                    {
                        Progress.SetComment(Localization.GetString("messageUpdatingNoggings"));

                        // The plate protection boxes go into UpdateNoggings'
                        // openingBoxesFromElements parameter, together with the shared auto
                        // splitter.
                        UpdateNoggings(nm, _frame, _frameManager, realOpeningBoxes, openingBoxesRealHeight, false, _frameManager.FramingSymbols.VerticalStudSymbol.Symbol, protectionBoxesCantOverlapPlates, _autoNoggingSplitter);
                        if (Progress.IsShown && Progress.WasTerminatedByUser) { return true; }
                    }
                }
                catch
                {
                }
            }

            // This cleanup runs after all managers, in its own try, so it happens even when some
            // managers failed.
            try
            {
                var deleteNoggingIfLessThenMinimalDistanceFromPlates = new DeleteNoggingIfLessThenMinimalDistanceFromPlates(
                        _frame,
                        _frameManager.FrameHost
                    );

                // Collects the ids of every horizontal nogging beam that the checker reports as
                // intersecting a plate, and deletes them in one call.
                DocumentUtils.DeleteElements(
                  _frame.GetHorizontalNoggingBeams(_doc).Where(
                      nogging =>
                      {
                          return deleteNoggingIfLessThenMinimalDistanceFromPlates
                                .IsNoggingIntersectingPlate(nogging);
                      }
                  ).Select(x => x.Id).ToList(),
                  _doc
              );
            }
            catch
            {
            }

            // false means not cancelled; exceptions in the loop or the cleanup do not change it.
            return false;
        }

        /// <summary>
        /// The filter picks which vertical managers are rebuilt; UpdateAllNoggings passes one that
        /// accepts all of them.
        /// </summary>
        protected void UpdateVerticalNoggings(
            List<OrientedXYZBox> realOpeningBoxes,
            System.Predicate<NoggingsManager> filter
        )
        {
            try
            {
                foreach (var nm in _frame.VerticalNoggingManagers.Managers)
                {
                    if (filter(nm))
                    {
                        // Returns with no value, so callers must read the cancel flag again
                        // themselves, as UpdateAllNoggings does right after each call.
                        if (Progress.IsShown && Progress.WasTerminatedByUser) { return; }
                        UpdateVerticalNoggings(nm, realOpeningBoxes);
                    }
                }
            }
            catch
            {
            }
        }

        protected void UpdateVerticalNoggings(NoggingsManager nm, List<OrientedXYZBox> realOpeningBoxes)
        {
            try
            {
                Progress.SetComment(Localization.GetString("messageUpdatingNoggings"));

                // Protection boxes are worked out per manager because they depend on nm, unlike
                // the horizontal path, which computes its set once.
                var protectionBoxesFromElements =
                      LimiitingFrameBoxesUtils.GetProtectionBoxesCantSecondaryVerticalStud(
                          nm,
                          _frame,
                          _frameManager.FrameHost,
                          null
                      );

                // realOpeningBoxes fills both opening lists, and no auto splitter is passed.
                UpdateNoggings(nm, _frame, _frameManager, realOpeningBoxes, realOpeningBoxes, false, _frameManager.FramingSymbols.VerticalStudSymbol.Symbol, protectionBoxesFromElements, null);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Every update path in the class ends here. The cancel check comes first, so a cancelled
        /// run adds no more elements.
        /// </summary>
        public void UpdateNoggings(
            NoggingsManager nm,
            TotalFrame frame,
            WallFramingManager frameManager,
            List<OrientedXYZBox> realOpeningBoxes,
            List<OrientedXYZBox> openingBoxesRealHeight,
            bool isCutOpenings = false,
            FamilySymbol verticalSymbol = null,
            List<OrientedBoundingBoxFromElements> openingBoxesFromElements = null,
            AutoNoggingSplitter autoNoggingSplitter = null)
        {
            try
            {
                if (Progress.IsShown && Progress.WasTerminatedByUser) { return; }

                // Noggings are built when the manager's settings turn them on. They are also built
                // for a vertical free nogging stud manager when the frame has horizontal members
                // that split it. In every other case the manager's existing elements are removed.
                if (nm.Settings.Settings.InsertNoggings
                    || (
                    nm.Settings.Settings.StudsType == StudType.VerticalFreeNoggingStud 
                    && VerticalFreeNoggingsFromHorSplitter.HasSplitingHorizontals(frame))
                    )
                {
                    var configurationType = frame.GetConfigurationType();

                    // The document and host come from the class fields, not from the frame and
                    // frameManager parameters.
                    NoggingsUpdater.CreateUpdateNoggings(
                        nm,
                        _framingUpdater.GetFramePolygon(),
                        _doc,
                        frame,
                        _frameHost,
                        frameManager.FrameHostProfile,
                        _framingUpdater,
                        realOpeningBoxes,
                        openingBoxesRealHeight,
                        isCutOpenings,
                        verticalSymbol,
                        openingBoxesFromElements,
                        autoNoggingSplitter,
                        false
                   );
                }
                else
                {
                    // A manager whose noggings are switched off loses its elements here, so
                    // turning the setting off clears the wall.
                    FrameDeleter.Delete(nm, _doc);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Same as the other paths, except that isCutOpenings is true, and the caller's
        /// openingBoxesFromElements is passed through unchanged.
        /// </summary>
        private void UpdateCutOpeningsNoggings(
            NoggingsManager nm,
            List<OrientedXYZBox> realOpeningBoxes,
            List<OrientedXYZBox> openingBoxesRealHeight,
            List<OrientedBoundingBoxFromElements> openingBoxesFromElements)
        {
            try
            {
                Progress.SetComment(Localization.GetString("messageUpdatingCutOpenings"));
                UpdateNoggings(nm, _frame, _frameManager, realOpeningBoxes, openingBoxesRealHeight, true, _frameManager.FramingSymbols.VerticalStudSymbol.Symbol, openingBoxesFromElements, null);
                if (Progress.IsShown && Progress.WasTerminatedByUser) { return; }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Checks for cancellation before each cut-opening manager, so a cancel stops the loop
        /// between managers.
        /// </summary>
        protected void UpdateCutOpeningNoggings(
            List<OrientedXYZBox> realOpeningBoxes,
            List<OrientedXYZBox> openingBoxesRealHeight,
            List<OrientedBoundingBoxFromElements> openingBoxesFromElements
        )
        {
            try
            {
                foreach (NoggingsManager nm in _frame.CutOpeningNoggingManagers.Managers)
                {
                    // Returning here skips all remaining cut-opening managers.
                    if (Progress.IsShown && Progress.WasTerminatedByUser) { return; }
                    UpdateCutOpeningsNoggings(nm, realOpeningBoxes, openingBoxesRealHeight, openingBoxesFromElements);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Handles the frame's single vertical free nogging manager, and does nothing when the
        /// frame has none. UpdateAllNoggings does not call it, so callers run it separately.
        /// </summary>
        public void UpdateVerticalFreeNoggings(
        List<OrientedXYZBox> realOpeningBoxes,
        List<OrientedBoundingBoxFromElements> openingBoxesFromElements)
        {
            try
            {
                if (_frame.VerticalFreeNoggingManager != null)
                {
                    Progress.SetComment(Localization.GetString("messageUpdatingNoggings"));
                    // As in the vertical path, realOpeningBoxes fills both opening lists and no
                    // splitter is used.
                    UpdateNoggings(_frame.VerticalFreeNoggingManager, _frame, _frameManager, realOpeningBoxes, realOpeningBoxes, false, _frameManager.FramingSymbols.VerticalStudSymbol.Symbol, openingBoxesFromElements, null);
                }
            }
            catch
            {
            }
        }
    }

}
