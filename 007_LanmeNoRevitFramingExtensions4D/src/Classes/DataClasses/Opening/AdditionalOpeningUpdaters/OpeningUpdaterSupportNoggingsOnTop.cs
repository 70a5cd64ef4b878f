/*
 * Under the steel tool, rebuilds the top cripple studs of a frame's openings when support noggings
 * exist above them. HasSupportNoggings gathers the candidate beams: top-arrayed noggings from
 * managers limited to openings, plus horizontal additional elements. These beams are registered as
 * support noggings on a new OpeningOverlayManager stored in OpeningUpdater's static field. Each
 * opening then goes through either the joined-opening pipeline or a top cripple updater, and
 * afterwards has its start and end data set. Errors in one opening are swallowed, and a user
 * cancel ends the loop.
 */
using LanmeNo.Common;
using LanmeNo.ProgressBar;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Openings;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Openings;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.Cripples.Top;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.Joins;
using LanmeNo.Revit.FramingExtensions4D.Classes.Intersect;
using Autodesk.Revit.DB;
using System.Collections.Generic;
using System.Linq;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening.AdditionalOpeningUpdaters {
    public class OpeningUpdaterSupportNoggingsOnTop {
        private TotalFrame _frame;
        private Document _doc;
        private FramingHost _frameHost;
        private Framing.WallFramingManager _frameManager;
        /// <summary>
        /// The document is taken from the framing host, so the host must already belong to a
        /// document when the constructor runs.
        /// </summary>
        public OpeningUpdaterSupportNoggingsOnTop(TotalFrame frame, FramingHost frameHost, Framing.WallFramingManager frameManager) {
            _frame = frame;
            _frameHost = frameHost;
            _doc = frameHost.Document;
            _frameManager = frameManager;
        }
        /// <summary>
        /// Does nothing unless the frame has openings, the steel tool is active and at least one
        /// support nogging is found. Any exception outside the per-opening block is swallowed as
        /// well.
        /// </summary>
        public void UpdateTopCripplesIfHasSupportNoggingsAbove(List<FrameOpening> frameOpenings) {
            try {
                if (_frame.HasFrameOpenings() && GLOBAL_STATE.IsSteelTool()) {
                    var supportNoggings = HasSupportNoggings();
                    if (supportNoggings.Any()) {
                        // Any overlay manager already in OpeningUpdater's static field is
                        // replaced. The intersector is emptied and given the support noggings
                        // before the loop starts.
                        OpeningUpdater.OverlayManagerSingelton = new OpeningOverlayManager(_frame, _doc);
                        OpeningUpdater.OverlayManagerSingelton.Intersector.CheckIntersections = true;
                        OpeningUpdater.OverlayManagerSingelton.Intersector.InitEmpty();
                        // Each collected beam is wrapped with the NoggingStud type.
                        OpeningUpdater.OverlayManagerSingelton.Intersector.SupportNoggings = supportNoggings.Select(x => new LineAndFamilyInstance(x, Mark.StudType.NoggingStud)).ToList();
                        foreach (var frameOpening in frameOpenings) {
                            try {
                                // The vertical stud symbol is read inside the per-opening try, so
                                // a missing symbol skips only this opening.
                                var instSymbol = _frameManager.FramingSymbols.VerticalStudSymbol.Symbol;
                                // A joined opening is processed as one unit through Init,
                                // CalculateIntermediateData and CreateUpdateTopCrippleStuds, in
                                // that order. Start and end data are then set on the joined
                                // opening.
                                if (frameOpening.IsJoinedOpening()) {
                                    var joinedProcessor = new JoinedOpeningUpdater(_frameHost, _frameManager.FrameHostLevel, _frame,
                                        _frameManager.FrameHostProfile.GetCurrentLayerWidth(),
                                        new ProfileIntersectionProvider(_frameManager.FrameHostProfile.Profile, _frameManager.DatumPlane),
                                        _frame.CommonWallFrameInfo.FrameV, instSymbol, _frameManager);
                                    joinedProcessor.Init(frameOpening.JoinedOpening);
                                    joinedProcessor.CalculateIntermediateData(frameOpening.JoinedOpening, true);
                                    joinedProcessor.CreateUpdateTopCrippleStuds(frameOpening.JoinedOpening);
                                    new StartEndDataSetter(_frame).SetStartEndDataTopCripples(frameOpening.JoinedOpening, _frameHost.Document);
                                } else {
                                    // For a single opening, the factory builds the updater. It
                                    // receives a top cripple symbol derived from the vertical stud
                                    // symbol and the layer width, the auto-align setting from the
                                    // tools settings, and OpeningUpdater's shared vertical segment
                                    // list.
                                    var profileIntersectionProvider = new ProfileIntersectionProvider(_frameManager.FrameHostProfile.Profile, _frameManager.DatumPlane);
                                    var symbol = instSymbol;
                                    var cripplesUpdater = TopCrippleUpdaterFactory.Create(_frameManager, frameOpening, profileIntersectionProvider,
                                        OpeningUpdater.GetTopCrippleSymbol(frameOpening, symbol, _doc, _frame.GetCurrentLayerWidth()),
                                        new SharedSegmentAndHeader(frameOpening, _doc, _frame), frameOpening.TopCrippleStudsManager, frameOpening.OpeningInfo.OpeningUID,
                                        frameOpening.GetTopOffset(), _frame.CommonWallFrameInfo.ToolsSettings.AutoAllignCripplesWithStuds.Value,
                                        OpeningUpdater._verticalSegmenstForCripples);
                                    cripplesUpdater.CreateUpdateTopCripples(true);
                                    new StartEndDataSetter(_frame).SetStartEndDataTopCripples(frameOpening, _frameHost.Document);
                                }
                            } catch { }
                            // Cancellation is checked after every opening, including ones that
                            // failed. Openings after that point are left as they were.
                            if (Progress.IsShown && Progress.WasTerminatedByUser) { return; }
                        }
                    }
                }
            } catch { }
        }
        /// <summary>
        /// The two sources sit in separate try blocks, so a failure while reading nogging managers
        /// still lets the additional horizontal beams be added. On failure the list simply holds
        /// whatever was gathered so far, possibly nothing.
        /// </summary>
        private List<FamilyInstance> HasSupportNoggings() {
            var list = new List<FamilyInstance>();
            try {
                var nManagers = _frame.GetNoggingManagers(true, false, false, false);
                foreach (var manager in nManagers) {
                    list.AddRange(HasSupportNoggings(manager));
                }
            } catch { }
            try {
                // Additional beams are added only when the horizontal collection exists and is not
                // empty.
                if (_frame.AdditionalElementsManager?.Horizontal?.Any() == true) {
                    list.AddRange(_frame.AdditionalElementsManager.GetAllHorBeams(_doc));
                }
            } catch { }
            return list;
        }
        /// <summary>
        /// A null manager contributes nothing. Beams count only when noggings are inserted and the
        /// placement limits allow noggings only on some kind of opening. Each of the two arrays is
        /// then added on its own if its direction is from top, so one, both or neither may
        /// contribute.
        /// </summary>
        private List<FamilyInstance> HasSupportNoggings(NoggingsManager noggingManager) {
            var list = new List<FamilyInstance>();
            if (noggingManager != null) {
                if (noggingManager.Settings.Settings.InsertNoggings) {
                    if (NoggingPlacementLimitsUtils.AllowsOnlyOnSomeKindOfOpening(noggingManager.Settings.Settings.Limits.PlacementLimits)) {
                        if (ArrayFromTopBottomUtils.IsFromTop(noggingManager.Settings.Settings.Array1.ArrayDirection)) {
                            list.AddRange(noggingManager.GetAllArray1Beams(_doc));
                        }
                        if (ArrayFromTopBottomUtils.IsFromTop(noggingManager.Settings.Settings.Array2.ArrayDirection)) {
                            list.AddRange(noggingManager.GetAllArray2Beams(_doc));
                        }
                    }
                }
            }
            return list;
        }
    }
}
