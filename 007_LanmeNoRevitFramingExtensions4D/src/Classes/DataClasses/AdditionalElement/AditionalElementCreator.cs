/*
 * Places extra horizontal noggings, vertical studs and vertical support studs into an existing
 * stud frame, and deletes or restores extra elements for a selection. A placement run picks one or
 * two studs and resolves their host and frame into shared fields. It then builds create data from
 * the frame's stored settings, lets the user edit that data in a modal dialog, and writes one
 * element per requested count under a common group uid. Each element's offset is the group's first
 * offset plus the spacing times its position in the group. Afterwards the frame is rebuilt, either
 * by a short update limited to the new group or by a full frame update, and the frame data is
 * persisted on the host. Deletion collects stud–frame pairs once and hands the same list to the
 * delete, restore and brace services in turn.
 */
using Ac.Mui;
using LanmeNo.CollectionExtensions;
using LanmeNo.ElementUtils;
using static LanmeNo.ElementUtils.SelectionFilter;
using LanmeNo.Geometry;
using LanmeNo.Geometry.Comparers;
using LanmeNo.ProgressBar;
using LanmeNo.Revit.Extentions.Calculate.Intersections;
using LanmeNo.Revit.FramingExtensions4D.Classes.Bounding;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Common;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Horizontal;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Vertical;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Vertical.AdditionalStud;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Vertical.VerticalSupport;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Nogging;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Studs;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Studs.Services;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update;
using LanmeNo.Revit.FramingExtensions4D.Classes.Mark;
using LanmeNo.Revit.FramingExtensions4D.Classes.Selection;
using LanmeNo.Revit.FramingExtensions4D.Classes.Selection.Filters;
using LanmeNo.Revit.FramingExtensions4D.Classes.Services.Search;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using LanmeNo.Revit.FramingExtensions4D.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using System;
using System.Collections.Generic;
using System.Linq;
using XYZ = Autodesk.Revit.DB.XYZ;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement
{
    /// <summary>
    /// Holds the state of one placement run: the host and frame being edited, cached opening boxes
    /// and the dialog caption. Host and frame start null and are filled by the first pick or frame
    /// lookup. Every later pick, create-data build and update reads them, so they must be set
    /// before anything other than picking runs.
    /// </summary>
    public class AditionalElementCreator
    {
        /// <summary>
        /// _uiDoc is used for every pick and for clearing the selection. _doc is its document and
        /// is handed to the frame lookups, the selection filters and the dialog.
        /// </summary>
        private readonly UIDocument _uiDoc;
        private readonly Document _doc;

        /// <summary>
        /// Set once the first pick or frame lookup succeeds. While either is null,
        /// PickStudFromCurrentFrame lets the user pick a stud from any frame and adopts that stud's
        /// frame. Once both are set, later picks are limited to this frame.
        /// </summary>
        private FramingHost _currentHostObject;
        private TotalFrame _currentFrame;

        /// <summary>
        /// Filled lazily by InitOpeningBoxes on first need and then reused for every element of the
        /// run, even when a later call passes a different frame manager.
        /// </summary>
        private List<OrientedXYZBox> _openingBoxes;
        private List<OrientedBoundingBoxFromElements> _openingBoxesFromElements;
        private List<OrientedXYZBox> _tJoinBoxesFromGaps;

        /// <summary>
        /// Shown as the title of the settings dialog in both LetUserModifyCreateData overloads.
        /// </summary>
        private readonly string _formCaption;

        public AditionalElementCreator(UIDocument uiDoc, string formCaption)
        {
            _formCaption = formCaption;
            _uiDoc = uiDoc;
            _doc = uiDoc.Document;
        }

        /// <summary>
        /// Runs a full placement on a fresh creator built from the same document and caption. Host,
        /// frame and cached opening boxes therefore start empty each time instead of carrying over
        /// from an earlier run of this instance. Cancelled is returned only when an exception
        /// reaches the catch here. StartPlacingAdditionalElements reports Succeeded whenever the
        /// placement ends without an exception, so a cancelled pick or dialog still returns
        /// Succeeded.
        /// </summary>
        public Result AddAdditionalElements(AdditionalElementType addType)
        {
            var result = Result.Cancelled;
            try
            {
                var aditionalElementCreator = new AditionalElementCreator(_uiDoc, _formCaption);
                result = aditionalElementCreator.StartPlacingAdditionalElements(addType);
            }
            catch
            {
            }
            return result;
        }

        /// <summary>
        /// Reports Succeeded when PlaceAdditionalElement returns. Its exceptions pass on to the
        /// caller.
        /// </summary>
        private Result StartPlacingAdditionalElements(AdditionalElementType addType = AdditionalElementType.Horizontal)
        {
            PlaceAdditionalElement(addType);
            return Result.Succeeded;
        }

        /// <summary>
        /// Drives one placement from the first pick to the frame update. Horizontal noggings need a
        /// start and an end vertical stud of the same frame. A support stud needs two horizontal
        /// elements. A plain vertical stud needs one vertical stud, or none when it is measured
        /// from the frame's start or end. Any exception in the run is passed on to the caller,
        /// which then reports Cancelled.
        /// </summary>
        private void PlaceAdditionalElement(AdditionalElementType addType)
        {
            try
            {
                XYZ pickedPoint = null;
                FamilyInstance pickedStartStud = null;
                var doContinue = false;

                // With no frame set yet, this first pick runs in the standalone branch of
                // PickStudFromCurrentFrame, which also fills _currentHostObject and _currentFrame
                // from the picked stud.
                if (addType == AdditionalElementType.Horizontal)
                {
                    PickStudFromCurrentFrame(out pickedPoint, out pickedStartStud, AdditionalElementType.Horizontal);
                    doContinue = pickedStartStud != null;
                }
                else
                {
                    FamilyInstance pickedEndPlate = null;
                    XYZ pointOnSelectedElement;
                    WallAndFrames data = null;

                    // Support studs start from a horizontal element that carries frame data. Its
                    // frame and host are resolved directly and wrapped in a single-frame
                    // WallAndFrames, so both branches continue the same way below.
                    if (addType == AdditionalElementType.SupportStudVertical)
                    {
                        var studSelectionFilter = new OnlyHorizontalStudWithFrameDataSelectionFilter(_doc);
                        var prompt1 = Localization.GetString("messageSelectHorizontalElement");
                        var stud = WallStudSelectionManager.GetSingleStud(_uiDoc, out pointOnSelectedElement, prompt1,
                            studSelectionFilter, true);
                        if (stud != null)
                        {
                            var frame = ExtractFrameRelatedDataFromElement.GetFrameFromStud(stud);
                            if (frame != null)
                            {
                                data = new WallAndFrames(ExtractFrameRelatedDataFromElement.GetFramedHostObjectFromStud(stud));
                                data.Frames = new List<TotalFrame> { frame };
                                pickedEndPlate = stud;

                                // Support studs are not placed on arc hosts: the run ends here
                                // before any dialog opens.
                                if (data.IsArc()) return;
                            }
                        }
                    }
                    else
                    {
                        // Vertical studs let the user pick a stud and receive its frame together
                        // with the picked point.
                        data = WallStudSelectionManager.GetSingleFrameFromStud(_uiDoc, out pickedEndPlate,
                            out pointOnSelectedElement, false,
                            FramingLocalizationUtils.GetString("globalMessageSelectFrameToAddAdditionalStudTo"));
                    }


                    // Without a frame nothing continues: doContinue stays false and the run ends.
                    if (data?.Frames != null && data.Frames.Count > 0)
                    {
                        _currentHostObject = data.FrameHost;
                        _currentFrame = data.Frames[0];


                        // The picked element is taken as the start only if the frame knows its
                        // uid, as a vertical segment for vertical studs or as a horizontal stud
                        // for support studs. Otherwise pickedStartStud stays null.
                        if (addType != AdditionalElementType.SupportStudVertical)
                        {
                            if (_currentFrame.FindVerticalSegmentByBeamUid(pickedEndPlate.UniqueId) != null)
                            {
                                pickedStartStud = pickedEndPlate;
                                pickedPoint = pointOnSelectedElement;
                            }
                        }
                        else
                        {
                            if (_currentFrame.FindAnyHorizontalStudByBeamUid(pickedEndPlate.UniqueId, _doc) != null)
                            {
                                pickedStartStud = pickedEndPlate;
                                pickedPoint = pointOnSelectedElement;
                            }
                        }

                        // A plain vertical stud may continue without a start stud, because the
                        // loop below can pick one later or measure from the frame's start or end.
                        // Horizontal and support placements need one.
                        doContinue = pickedStartStud != null || addType == AdditionalElementType.Vertical;
                    }
                }


                if (doContinue)
                {
                    if (addType == AdditionalElementType.Horizontal)
                    {
                        XYZ pickedEndPoint;
                        FamilyInstance pickedEndStud;
                        // _currentFrame is set by now, so this second pick goes through the
                        // current-frame branch and only accepts vertical studs of the same frame
                        // as the first pick.
                        PickStudFromCurrentFrame(out pickedEndPoint, out pickedEndStud, AdditionalElementType.Horizontal);
                        if (pickedEndStud != null)
                        {
                            // Makes sure the frame has an additional-elements manager before its
                            // stored horizontal settings are read as the dialog's starting values.
                            _currentFrame.InitAdditionalManagerIfEmpty();

                            var createData =
                                new AdditionalElementCreateData(_currentFrame.AdditionalElementsManager
                                    .AdditionalHorizontalElementSettings) { AddType = addType };

                            // The offset taken from the stored settings is only the dialog's
                            // starting value. It is recomputed from the edited settings after the
                            // dialog closes.
                            createData.DistanceFromMeasureSegment =
                                CalculateOffsetsHorizontalMainElement(_currentFrame.AdditionalElementsManager
                                    .AdditionalHorizontalElementSettings);

                            // Both ends start out tied to the picked studs by line, instance and
                            // uid. The segment uid given here is replaced below once the frame's
                            // segment for each stud is looked up.
                            createData.StartSegment = new LineBeamAndSegmentUID(
                                pickedStartStud.GetLocationCurveLineAsCopy(), "-1-",
                                pickedStartStud, StudType.INVALID);

                            createData.EndSegment = new LineBeamAndSegmentUID(
                                pickedEndStud.GetLocationCurveLineAsCopy(), "-1-", pickedEndStud,
                                StudType.INVALID);

                            try
                            {
                                // Orders the two ends along the wall. If the vector between the
                                // picked points runs against the wall's start-to-end direction,
                                // the dot product is negative and the studs swap roles. Example:
                                // wall direction (1,0,0) and vector (-2,0,0) give -2, so the
                                // second picked stud becomes the start. A failure here keeps the
                                // picking order.
                                var pickedVector = LanmeNo.Geometry.VectorUtils.GetVector(pickedPoint, pickedEndPoint);
                                var wallVector = _currentFrame.CommonWallFrameInfo.StartToEndDirection.GetXYZ();

                                var dotProduct = wallVector.DotProduct(pickedVector);
                                if (dotProduct < 0)
                                {
                                    createData.EndSegment = new LineBeamAndSegmentUID(
                                        pickedStartStud.GetLocationCurveLineAsCopy(), "-1-",
                                        pickedStartStud, StudType.INVALID);

                                    createData.StartSegment = new LineBeamAndSegmentUID(
                                        pickedEndStud.GetLocationCurveLineAsCopy(), "-1-",
                                        pickedEndStud, StudType.INVALID);
                                }
                            }
                            catch
                            {
                            }

                            // One element is the default count offered in the dialog, and the user
                            // may raise it.
                            createData.Number = 1;

                            // Nothing is written when the dialog closes without a true result.
                            // After a true result, createData is used as it stands, including the
                            // settings and count left on it by the dialog.
                            if (LetUserModifyCreateData(createData))
                            {
                                try
                                {
                                    var changeSplitOfLiftedCrossStudSegments = false;
                                    var changeSplitOfLiftedCrossStudSegments2 = false;

                                    // Resolves each end to its frame segment. When the picked stud
                                    // is one piece of a split vertical stud, the original segment
                                    // is used instead. That end keeps only the segment uid and the
                                    // index returned with it, its line, instance and beam uid are
                                    // cleared, and its flag forces the full-rebuild path below. A
                                    // failed lookup leaves the ends as built from the picks.
                                    try
                                    {
                                        var startSegment =
                                            _currentFrame.FindVerticalSegmentByBeamUid(createData.StartSegment
                                                .SegmentBeamUID);
                                        var endSegment =
                                            _currentFrame.FindVerticalSegmentByBeamUid(
                                                createData.EndSegment.SegmentBeamUID);


                                        var isOriginalStartSegment =
                                            _currentFrame.GetVerticalOriginalSegmentFromSplitedStudInstaceUid(_doc,
                                                createData.StartSegment.SegmentBeamUID, out var startOrigIndex);

                                        if (isOriginalStartSegment != null)
                                        {
                                            changeSplitOfLiftedCrossStudSegments = true;
                                            startSegment = isOriginalStartSegment;
                                            createData.StartSegment.SegmentUID = startSegment.UID;
                                            createData.StartSegment.SegmentLine = null;
                                            createData.StartSegment.SegmentBeam = null;
                                            createData.StartSegment.SegmentBeamUID = null;
                                        }
                                        else
                                        {
                                            if (startSegment != null)
                                            {
                                                createData.StartSegment.SegmentUID = startSegment.UID;
                                            }
                                        }

                                        // An index returned with the original segment takes
                                        // precedence. Otherwise the stud's position in its segment
                                        // is looked up by beam uid in the host's document.
                                        if (String.IsNullOrWhiteSpace(startOrigIndex))
                                        {
                                            createData.StartSegment.BeamIndexInSegment = _currentFrame
                                                .GetBeamNumberInSegment(createData.StartSegment.SegmentBeamUID,
                                                    _currentHostObject.Document);
                                        }
                                        else
                                        {
                                            createData.StartSegment.BeamIndexInSegment = startOrigIndex;
                                        }


                                        var isOriginalEndSegment =
                                            _currentFrame.GetVerticalOriginalSegmentFromSplitedStudInstaceUid(_doc,
                                                createData.EndSegment.SegmentBeamUID, out var endOrigIndex);

                                        if (isOriginalEndSegment != null)
                                        {
                                            changeSplitOfLiftedCrossStudSegments2 = true;
                                            endSegment = isOriginalEndSegment;
                                            createData.EndSegment.SegmentUID = endSegment.UID;
                                            createData.EndSegment.SegmentLine = null;
                                            createData.EndSegment.SegmentBeam = null;
                                            createData.EndSegment.SegmentBeamUID = null;
                                        }
                                        else
                                        {
                                            if (endSegment != null)
                                            {
                                                createData.EndSegment.SegmentUID = endSegment.UID;
                                            }
                                        }

                                        if (String.IsNullOrWhiteSpace(endOrigIndex))
                                        {
                                            createData.EndSegment.BeamIndexInSegment =
                                                _currentFrame.GetBeamNumberInSegment(
                                                    createData.EndSegment.SegmentBeamUID,
                                                    _currentHostObject?.Document);
                                        }
                                        else
                                        {
                                            createData.EndSegment.BeamIndexInSegment = endOrigIndex;
                                        }
                                    }
                                    catch
                                    {
                                    }

                                    // True when either end was resolved from a split stud.
                                    // Together with SplitCrossedStuds, it decides between the
                                    // per-element creators and the full rebuild below.
                                    var changeSplitOfAnyLiftedCrossStudSegments =
                                        changeSplitOfLiftedCrossStudSegments | changeSplitOfLiftedCrossStudSegments2;

                                    // Progress is shown before the heavy work and hidden in the
                                    // finally block below, whatever happens in between.
                                    FramingUpdater.StartProgress(true, "", false);
                                    Progress.SetComment(Localization.GetString("messageUpdatingAdditionalElements"));

                                    // The offset is recomputed from the settings as edited in the
                                    // dialog. Those settings are then stored on the frame, so the
                                    // next placement starts from them.
                                    createData.DistanceFromMeasureSegment =
                                        CalculateOffsetsHorizontalMainElement(createData.NoggingSettings);


                                    _currentFrame.AdditionalElementsManager.AdditionalHorizontalElementSettings =
                                        createData.NoggingSettings;

                                    // The per-element path is used only when crossed studs are not
                                    // split and neither end came from a split stud. Here each
                                    // element is created directly by a nogging creator. In the
                                    // other path every element is only registered and the whole
                                    // frame is rebuilt.
                                    if (createData.SplitCrossedStuds == false &&
                                        !changeSplitOfAnyLiftedCrossStudSegments)
                                    {
                                        // All elements of this placement share one new group uid
                                        // and are numbered 1 to Number. The short update below
                                        // selects the new elements by this uid.
                                        var currentGroupUid = Guid.NewGuid().ToString();
                                        var frameManager =
                                            new WallFramingManager(_currentHostObject,
                                                _currentFrame.LayerInfo.MainLayer,
                                                _currentFrame.DefaultFrameInfo, _currentFrame);
                                        // Each element is a copy of the main data carrying its own
                                        // number. Example: Offset 300, Spacing 600 and Number 3
                                        // give offsets 300, 900 and 1500. In a row situation all
                                        // three keep 300. Every copy also records the group size
                                        // in Array1.Number.
                                        for (var i = 0; i < createData.Number; i++)
                                        {
                                            var currentwSegment =
                                                new AdditionalElementCreateData(createData)
                                                {
                                                    GroupUid = currentGroupUid,
                                                    NumberInGroup = i + 1
                                                };


                                            CalculateOffsetsHorizontal(createData, currentwSegment);
                                            currentwSegment.NoggingSettings.Settings.Array1.Number = createData.Number;


                                            // Short-bay settings use the creator that works
                                            // through the frame's updater. Long noggings instead
                                            // need the opening boxes, which are loaded once and
                                            // reused for later elements.
                                            if (createData.NoggingSettings.Settings.IsShortBays())
                                            {
                                                var updater =
                                                    FramingUpdater.GetUpdaterForFrame(_currentHostObject,
                                                        _currentFrame);
                                                var noggingCreator = new AdditionalHorizontalShortNoggingsCreator(
                                                    _currentHostObject, frameManager, updater);
                                                noggingCreator.Create(currentwSegment, createData, i + 1);
                                            }
                                            else
                                            {
                                                InitOpeningBoxes(frameManager);
                                                var noggingCreator = new AdditionalHorizontalLongNoggingsCreator(
                                                    _currentFrame, _currentHostObject, frameManager,
                                                    _openingBoxes);
                                                noggingCreator.CreateUpdate(currentwSegment, createData, i + 1);
                                            }
                                        }

                                        // The global flag chooses between a short update of just
                                        // this group, followed by persisting the frame, and a full
                                        // frame update. The layer width step runs between them in
                                        // both cases.
                                        if (GLOBAL_SETTINGS.UseShortUpdateWerePossible)
                                        {
                                            HorizontalAdditionalNoggingCustomUpdater.ShortUpdate(frameManager, currentGroupUid);
                                            _currentFrame.PersistOn(_currentHostObject,
                                                _currentFrame.LayerInfo.MainLayer);
                                        }

                                        frameManager.SetCurrentlayerWidthToVerticalBeams();

                                        if (!GLOBAL_SETTINGS.UseShortUpdateWerePossible)
                                        {
                                            FramingUpdater.GetUpdaterForFrame(_currentHostObject, _currentFrame)
                                                .UpdateFrame(_currentFrame, true);
                                        }
                                    }
                                    else
                                    {
                                        // Same end resolution as above, with one difference. When
                                        // the picked stud is not a split piece, the frame's own
                                        // vertical segment is used, and the end is still reduced
                                        // to a segment uid and an index.
                                        try
                                        {
                                            var isOriginalStartSegment =
                                                _currentFrame.GetVerticalOriginalSegmentFromSplitedStudInstaceUid(
                                                    _doc,
                                                    createData.StartSegment.SegmentBeamUID, out var startOrigIndex) ??
                                                _currentFrame.FindVerticalSegmentByBeamUid(createData.StartSegment
                                                    .SegmentBeamUID);


                                            var isOriginalEndSegment =
                                                _currentFrame.GetVerticalOriginalSegmentFromSplitedStudInstaceUid(
                                                    _doc,
                                                    createData.EndSegment.SegmentBeamUID, out var endOrigIndex) ??
                                                _currentFrame.FindVerticalSegmentByBeamUid(createData.EndSegment
                                                    .SegmentBeamUID);


                                            if (isOriginalStartSegment != null)
                                            {
                                                // The index has to be read before the beam uid is
                                                // cleared a few lines down, since the lookup uses
                                                // that uid.
                                                if (String.IsNullOrWhiteSpace(startOrigIndex))
                                                {
                                                    createData.StartSegment.BeamIndexInSegment = _currentFrame
                                                        .GetBeamNumberInSegment(createData.StartSegment.SegmentBeamUID,
                                                            _currentHostObject.Document);
                                                }
                                                else
                                                {
                                                    createData.StartSegment.BeamIndexInSegment = startOrigIndex;
                                                }

                                                createData.StartSegment.SegmentUID = isOriginalStartSegment.UID;
                                                createData.StartSegment.SegmentLine = null;
                                                createData.StartSegment.SegmentBeam = null;
                                                createData.StartSegment.SegmentBeamUID = null;
                                            }

                                            if (isOriginalEndSegment != null)
                                            {
                                                if (String.IsNullOrWhiteSpace(endOrigIndex))
                                                {
                                                    createData.EndSegment.BeamIndexInSegment = _currentFrame
                                                        .GetBeamNumberInSegment(createData.EndSegment.SegmentBeamUID,
                                                            _currentHostObject.Document);
                                                }
                                                else
                                                {
                                                    createData.EndSegment.BeamIndexInSegment = endOrigIndex;
                                                }

                                                createData.EndSegment.SegmentUID = isOriginalEndSegment.UID;
                                                createData.EndSegment.SegmentLine = null;
                                                createData.EndSegment.SegmentBeam = null;
                                                createData.EndSegment.SegmentBeamUID = null;
                                            }
                                        }
                                        catch
                                        {
                                        }

                                        // Here elements are only added to the frame's horizontal
                                        // list with their group uid, number and offsets. No
                                        // geometry is created until the full UpdateFrame below
                                        // reads the list.
                                        var currentGroupUid = Guid.NewGuid().ToString();
                                        for (var i = 0; i < createData.Number; i++)
                                        {
                                            var currentwSegment =
                                                new AdditionalElementCreateData(createData)
                                                {
                                                    GroupUid = currentGroupUid,
                                                    NumberInGroup = i + 1
                                                };

                                            CalculateOffsetsHorizontal(createData, currentwSegment);
                                            currentwSegment.NoggingSettings.Settings.Array1.Number = createData.Number;

                                            _currentFrame.AdditionalElementsManager.Horizontal.Add(currentwSegment);
                                        }


                                        var frameManager =
                                            new WallFramingManager(_currentHostObject,
                                                _currentFrame.LayerInfo.MainLayer,
                                                _currentFrame.DefaultFrameInfo, _currentFrame);
                                        // The updater is given a fresh frame manager for this host
                                        // before the full update, and its changes are persisted
                                        // afterwards.
                                        var updater =
                                            FramingUpdater.GetUpdaterForFrame(_currentHostObject, _currentFrame);
                                        updater._frameManager = frameManager;
                                        updater.UpdateFrame(_currentFrame, true);
                                        updater.PersistChanges();
                                    }
                                }
                                finally
                                {
                                    if (Progress.IsShown)
                                    {
                                        Progress.Hide(true);
                                    }
                                }
                            }
                        }
                    }

                    else
                    {
                        // Vertical and support-stud placement, also reached for a plain vertical
                        // stud that has no picked start yet.
                        _currentFrame.InitAdditionalManagerIfEmpty();

                        AdditionalVerticalCreateData createData = null;
                        if (addType == AdditionalElementType.SupportStudVertical)
                        {
                            // For support studs the first horizontal element is already known.
                            // This asks for the second one and, when both belong to the frame,
                            // replaces createData and may swap start and end so they run bottom to
                            // top.
                            pickedStartStud = GetCreateDataSupportStud(pickedStartStud, ref pickedPoint, ref createData);
                        }
                        else
                        {
                            // Plain vertical studs start from the frame's stored vertical
                            // settings, with the picked stud as the start segment.
                            createData = new AdditionalVerticalCreateData(_currentFrame.AdditionalElementsManager
                                .AdditionalVerElementSettings)
                            {
                                StartSegment = new LineBeamAndSegmentUID(pickedStartStud.GetLocationCurveLineAsCopy(),
                                    "-1-", pickedStartStud, StudType.INVALID)
                            };
                        }

                        // Unless the stud is measured from the frame's start or end, the insert
                        // direction relative to the selected stud is reset to Right before the
                        // dialog opens.
                        if (!createData.Settings.LockToElementSettings.LockDirectionForm.IsFromStartOrEnd())
                        {
                            createData.Settings.LockToElementSettings.DirectionFromSelected = InsertDirection.Right;
                        }

                        // closingDone records that at least one pass got past its pick, so the
                        // finally block rebuilds the frame only in that case. snglSimple records
                        // an external pick, which switches that rebuild from the short update to a
                        // full one.
                        var closingDone = false;
                        var snglSimple = false;
                        try
                        {
                            if (LetUserModifyCreateData(createData, addType))
                            {
                                try
                                {
                                    FramingUpdater.StartProgress(true, "", false);
                                    Progress.SetComment(Localization.GetString("messageUpdatingAdditionalElements"));

                                    // The edited data becomes the frame's stored vertical
                                    // settings, so the next placement's dialog starts from it.
                                    _currentFrame.AdditionalElementsManager.AdditionalVerElementSettings = createData;

                                    // The main data is element 1 of a new group, and its
                                    // DistanceFromLock starts at the offset chosen in the dialog.
                                    createData.NumberInGroup = 1;
                                    createData.Settings.LockToElementSettings.DistanceFromLock =
                                        createData.Settings.LockToElementSettings.Offset;

                                    var currentGroupUid = Guid.NewGuid().ToString();
                                    createData.GroupUid = currentGroupUid;

                                    // createData.Number is read on every pass. If a support-stud
                                    // pick replaces createData inside the loop, the new object's
                                    // Number of 1 becomes the bound.
                                    for (var i = 0; i < createData.Number; i++)
                                    {
                                        // A new pick is needed when there is no start stud yet,
                                        // and on every pass when a vertical stud is measured from
                                        // an element outside the frame. Once a start stud is set,
                                        // later passes of the other modes reuse it.
                                        if (pickedStartStud == null ||
                                            (createData.Settings.LockToElementSettings.LockDirectionForm ==
                                                MeasureDirection.FromSelectedExternal &&
                                                addType ==
                                                AdditionalElementType.Vertical)
                                        )
                                        {
                                            if (addType == AdditionalElementType.SupportStudVertical)
                                            {
                                                PickStudFromCurrentFrame(out pickedPoint, out pickedStartStud,
                                                    AdditionalElementType.SupportStudVertical);
                                                pickedStartStud = GetCreateDataSupportStud(pickedStartStud,
                                                    ref pickedPoint,
                                                    ref createData);
                                            }
                                            else if (createData.Settings.LockToElementSettings.LockDirectionForm ==
                                                     MeasureDirection.FromSelected)
                                            {
                                                PickStudFromCurrentFrame(out pickedPoint, out pickedStartStud,
                                                    AdditionalElementType.Vertical);

                                                if (pickedStartStud != null)
                                                {
                                                    createData.StartSegment = new LineBeamAndSegmentUID(
                                                        pickedStartStud.GetLocationCurveLineAsCopy(),
                                                        "-1-",
                                                        pickedStartStud, StudType.INVALID);
                                                }
                                                else
                                                {
                                                    // A cancelled pick ends the run. The outer finally
                                                    // block still rebuilds the frame if an earlier pass
                                                    // completed.
                                                    return;
                                                }
                                            }
                                            else if (createData.Settings.LockToElementSettings.LockDirectionForm ==
                                                     MeasureDirection.FromSelectedExternal)
                                            {
                                                // External picks go through a filter built from this
                                                // host's orientation and may return an element that
                                                // is not in this frame.
                                                PickStudFromAnyFrame(out pickedPoint, out pickedStartStud,
                                                    AdditionalElementType.Vertical);

                                                if (pickedStartStud != null)
                                                {
                                                    snglSimple = true;
                                                    createData.StartSegment = new LineBeamAndSegmentUID(
                                                        pickedStartStud.GetLocationCurveLineAsCopy(),
                                                        "-1-",
                                                        pickedStartStud, StudType.INVALID);
                                                }
                                                else
                                                {
                                                    return;
                                                }
                                            }
                                            else
                                            {
                                                // No stud is picked when measuring from the frame's
                                                // start or end. The literal below is stored as the
                                                // start's beam uid and passed to the segment lookup
                                                // that follows.
                                                createData.StartSegment.SegmentBeamUID = "FromStartEndOfFrame";
                                            }
                                        }

                                        // When the start stud belongs to a segment of this frame,
                                        // that segment's uid is stored on the main data, and
                                        // FormCreateByNumber copies it to each element.
                                        var startSegment =
                                            _currentFrame.FindVerticalSegmentByBeamUid(createData.StartSegment
                                                .SegmentBeamUID);
                                        if (startSegment != null)
                                        {
                                            createData.StartSegment.SegmentUID = startSegment.UID;
                                        }

                                        if (!closingDone)
                                        {
                                            closingDone = true;
                                        }


                                        // Builds element i+1 of the group: the same kind as
                                        // createData, with its own offset and a start bound to the
                                        // picked stud.
                                        var data = FormCreateByNumber(createData, pickedStartStud, currentGroupUid, i);

                                        // Support studs are created at once by
                                        // VerticalSupportUpdater and registered only if it reports
                                        // them added. The frame is persisted either way.
                                        if (data is AdditionalVerticalAdditionalStudCreateData)
                                        {
                                            var frameManager =
                                                new WallFramingManager(_currentHostObject,
                                                    _currentFrame.LayerInfo.MainLayer,
                                                    _currentFrame.DefaultFrameInfo, _currentFrame);
                                            InitOpeningBoxes(frameManager);
                                            var updater = new VerticalSupportUpdater(frameManager, _openingBoxes,
                                                _openingBoxesFromElements);

                                            var added = updater.CreateUpdateSupportStud(
                                                data as AdditionalVerticalAdditionalStudCreateData,
                                                createData as AdditionalVerticalAdditionalStudCreateData);

                                            if (added)
                                            {
                                                _currentFrame.AdditionalElementsManager.VerticalSupportStuds.Add(
                                                    data as AdditionalVerticalAdditionalStudCreateData);
                                            }

                                            _currentFrame.PersistOn(_currentHostObject,
                                                _currentFrame.LayerInfo.MainLayer);
                                        }
                                        else
                                        {
                                            // Plain vertical studs are only registered and
                                            // persisted here. Their geometry comes from the update
                                            // in the finally block.
                                            _currentFrame.AdditionalElementsManager.Vertical.Add(data);
                                            _currentFrame.PersistOn(_currentHostObject,
                                                _currentFrame.LayerInfo.MainLayer);
                                        }
                                    }
                                }
                                finally
                                {
                                    if (Progress.IsShown)
                                    {
                                        Progress.Hide(true);
                                    }
                                }
                            }
                        }
                        finally
                        {
                            // Runs after the loop ends, returns early or fails, but only when a
                            // pass completed. The short path updates just the group described by
                            // createData, using the support-stud or the additional-stud updater
                            // depending on its kind, and then persists the frame. An external
                            // pick, or the global flag being off, leads to a full update instead.
                            if (closingDone)
                            {
                                if (!snglSimple && GLOBAL_SETTINGS.UseShortUpdateWerePossible)
                                {
                                    var updater =
                                        FramingUpdater.GetUpdaterForFrame(_currentHostObject, _currentFrame);
                                    if (createData is AdditionalVerticalAdditionalStudCreateData)
                                    {
                                        var updaterAdditionalBrace = new AdditionalVerticalSupportStudGroupUpdater(updater);
                                        updaterAdditionalBrace.UpdateSingleAdditionalVerticalSupportStudAdditionalElement(
                                            createData as AdditionalVerticalAdditionalStudCreateData,
                                            FrameBoxes.GetOpeningBoxesNoHeightWidth(updater._frameManager),
                                            updater.GetOpeningBoxesFromElements(true));
                                    }
                                    else
                                    {
                                        var updaterAdditional = new AdditionalStudUpdater(updater._frameManager.FrameHost.Document);
                                        updaterAdditional.UpdateSingleAdditionalVerticalAdditionalElement(updater,
                                            createData, _currentFrame,
                                            updater._frameManager,
                                            FrameBoxes.GetOpeningBoxesNoHeightWidth(updater._frameManager),
                                            updater.GetOpeningBoxesFromElements(true));
                                    }

                                    _currentFrame.PersistOn(_currentHostObject,
                                        _currentFrame.LayerInfo.MainLayer);
                                }
                                else
                                {
                                    var frameManager = new WallFramingManager(_currentHostObject,
                                        _currentFrame.LayerInfo.MainLayer,
                                        _currentFrame.DefaultFrameInfo, _currentFrame);
                                    IFrameUpdate updater = new FramingUpdater(_currentHostObject, _currentFrame)
                                    { _frameManager = frameManager };


                                    updater.Update(_currentFrame);
                                }
                            }
                        }
                    }
                }
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Loads opening boxes once per creator. Later calls return at once and ignore the frame
        /// manager they are given.
        /// </summary>
        private void InitOpeningBoxes(WallFramingManager framingManager)
        {
            if (_openingBoxes == null)
            {
                _openingBoxes = FrameBoxes.GetOpeningBoxesNoHeightWidth(framingManager);
            }
        }

        /// <summary>
        /// Makes element i+1 of a vertical group from the main data. A support-stud subtype is
        /// kept, so the caller can tell which updater to use. The offset comes from
        /// CalculateOffsetsVertical. The start segment is rebuilt from pickedStartStud, while its
        /// segment uid is copied from the main data as the caller resolved it.
        /// </summary>
        public static AdditionalVerticalCreateData FormCreateByNumber(AdditionalVerticalCreateData createData,
            FamilyInstance pickedStartStud, string groupUid, int i)
        {
            var currentData = new AdditionalVerticalCreateData();
            if (createData is AdditionalVerticalAdditionalStudCreateData)
            {
                currentData = new AdditionalVerticalAdditionalStudCreateData();
            }

            currentData.CopyFieldsFrom(createData);
            currentData.GroupUid = groupUid;
            currentData.NumberInGroup = i + 1;

            CalculateOffsetsVertical(createData, currentData);

            currentData.StartSegment = new LineBeamAndSegmentUID(pickedStartStud.GetLocationCurveLineAsCopy(),
                "-1-", pickedStartStud, StudType.INVALID);
            currentData.StartSegment.SegmentUID = createData.StartSegment.SegmentUID;
            return currentData;
        }

        /// <summary>
        /// Returns the first array offset of the settings. It returns 0 when the settings or any
        /// link in the chain is null, because the resulting exception is caught.
        /// </summary>
        private static double CalculateOffsetsHorizontalMainElement(NoggingSettings additionalHorElementSettings)
        {
            try
            {
                return additionalHorElementSettings.Settings.Array1.Offset;
            }
            catch
            {
            }

            return 0d;
        }


        /// <summary>
        /// Asks for the second horizontal element of the current frame and, when one is picked,
        /// hands both picks to the static overload. With no pick, createData is left as it is and
        /// the start stud is returned unchanged.
        /// </summary>
        private FamilyInstance GetCreateDataSupportStud(FamilyInstance pickedStartStud,
            ref XYZ pickedStartPoint, ref AdditionalVerticalCreateData createData)

        {
            var studSelectionFilter = new OnlyHorizontalStudSelectionFilter(_currentFrame);
            var prompt1 = Localization.GetString("messageSelectHorizontalElement");
            var stud = StudSelectionManager.GetSingleStud(_uiDoc, _currentFrame, out var pickedEndPoint,
                prompt1, studSelectionFilter);
            if (stud != null)
            {
                pickedStartStud = GetCreateDataSupportStud(pickedStartStud, ref pickedStartPoint,
                    ref createData, stud, pickedEndPoint, _currentFrame, _doc);
            }

            return pickedStartStud;
        }

        /// <summary>
        /// Builds support-stud data between two horizontal elements, both of which must be found
        /// among the frame's horizontal studs. The comparer orders the picks along the frame's
        /// bottom-to-top direction. When it ranks the start point after the end point, points,
        /// instances and segments are swapped together so each end keeps its own stud and segment.
        /// The new data starts from the stored vertical settings with a count of 1 and replaces
        /// createData. The returned stud is the start after any swap.
        /// </summary>
        public static FamilyInstance GetCreateDataSupportStud(FamilyInstance pickedStartStud,
            ref XYZ pickedStartPoint, ref AdditionalVerticalCreateData createData, FamilyInstance pickedEndPlate,
            XYZ pickedEndPoint, TotalFrame currentWallFrame, Document doc)
        {
            try
            {
                var endSegment = currentWallFrame.FindAnyHorizontalStudByBeamUid(pickedEndPlate.UniqueId, doc);
                var startSegment = currentWallFrame.FindAnyHorizontalStudByBeamUid(pickedStartStud.UniqueId, doc);
                if (endSegment != null && startSegment != null)
                {
                    var comparer =
                        new XYZ_ByDirectionComparer(currentWallFrame.CommonWallFrameInfo.FrameV.BottomToTop);
                    if (comparer.Compare(pickedStartPoint, pickedEndPoint) == 1)
                    {
                        SwapUtills.Swap(ref pickedStartPoint, ref pickedEndPoint);
                        SwapUtills.Swap(ref pickedStartStud, ref pickedEndPlate);
                        SwapUtills.Swap(ref startSegment, ref endSegment);
                    }

                    var newCreateData =
                        new AdditionalVerticalAdditionalStudCreateData(currentWallFrame
                            .AdditionalElementsManager
                            .AdditionalVerElementSettings);
                    newCreateData.StartSegment = new LineBeamAndSegmentUID(
                        pickedStartStud.GetLocationCurveLineAsCopy(), startSegment.UID,
                        pickedStartStud, StudType.INVALID);

                    newCreateData.EndSegment = new LineBeamAndSegmentUID(
                        pickedEndPlate.GetLocationCurveLineAsCopy(), endSegment.UID, pickedEndPlate,
                        StudType.INVALID);

                    newCreateData.Number = 1;
                    createData = newCreateData;
                }
            }
            catch
            {
            }

            return pickedStartStud;
        }

        /// <summary>
        /// Opens the settings dialog for horizontal create data and returns its result. A dialog
        /// closed without a result, or any exception, gives false, so the caller places nothing.
        /// The same initialisation is passed as a callback so the dialog can repeat it.
        /// </summary>
        private bool LetUserModifyCreateData(AdditionalElementCreateData createData)
        {
            try
            {
                var form = new MainWindow(GLOBAL_STATE.FRAME_HOST_TYPE);
                form.Init(createData, _currentFrame, _doc, 99,
                    DefaultSettingsUtilities.InitMaterialClassTypes(_doc, true), FormShowReason.ModifyTypeBeforePlacingInstanceConfiguration);

                form.buttonCancel.Content = Localization.GetString("globalCaptionClose");

                form.SetTitle(_formCaption);
                form.ShowDialogModifyAdditional(() =>
                    form.Init(createData, _currentFrame, _doc, 99,
                        DefaultSettingsUtilities.InitMaterialClassTypes(_doc, true),
                        FormShowReason.ModifyTypeBeforePlacingInstanceConfiguration));

                if (form.DialogResult.HasValue)
                {
                    return form.DialogResult.Value;
                }
            }
            catch
            {
            }

            return false;
        }

        /// <summary>
        /// The same for vertical and support-stud data. The element type and isModify set to false
        /// are passed to the dialog, both in the first initialisation and in the callback.
        /// </summary>
        private bool LetUserModifyCreateData(AdditionalVerticalCreateData createData,
            AdditionalElementType additionalElementType)
        {
            try
            {
                var form = new MainWindow(GLOBAL_STATE.FRAME_HOST_TYPE);
                var isModify = false;
                form.Init(createData, _currentFrame, _doc, 999,
                    DefaultSettingsUtilities.InitMaterialClassTypes(_doc, true), isModify, additionalElementType, true);
                form.buttonCancel.Content = Localization.GetString("globalCaptionClose");

                form.SetTitle(_formCaption);
                form.ShowDialogModifySupportStud(() =>
                    form.Init(createData, _currentFrame, _doc, 999,
                        DefaultSettingsUtilities.InitMaterialClassTypes(_doc, true), isModify, additionalElementType, true));

                if (form.DialogResult.HasValue)
                {
                    return form.DialogResult.Value;
                }
            }
            catch
            {
            }

            return false;
        }

        /// <summary>
        /// Lets the user pick one stud while any shown progress window is hidden, and shows the
        /// window again afterwards. Both outputs start null, so a cancelled pick or an exception
        /// yields nulls.
        /// </summary>
        private void PickStudFromCurrentFrame(out XYZ pickedPoint, out FamilyInstance pickedStud,
            AdditionalElementType pickOnlyOfType)
        {
            var isShown = Progress.IsShown;
            if (isShown)
            {
                Progress.Hide(false);
            }

            pickedStud = null;
            pickedPoint = null;

            try
            {
                // Without a current frame, the pick is open to studs of any frame. The picked
                // stud's host and frame become current only when both can be read from it;
                // otherwise the pick is discarded.
                if (_currentHostObject == null || _currentFrame == null) //Standalone
                {
                    ISelectionFilter vertLocSelFilter = new VerticalLocationLineSelectionFilter();
                    var prompt2 = FramingLocalizationUtils.GetString("messageSelectVerticalStud");
                    // Hosts other than a standard wall use a filter that also accepts joists.
                    if (GLOBAL_STATE.FRAME_HOST_TYPE != FrameHostType.WallFrame)
                    {
                        vertLocSelFilter = new VerticalJoistOrStudLineSelectionFilter(_doc);
                    }

                    pickedStud = WallStudSelectionManager.GetSingleStud(_uiDoc, out pickedPoint,
                        prompt2, vertLocSelFilter, true);

                    _uiDoc.ClearSelection();

                    if (pickedStud != null)
                    {
                        var studFrame = ExtractFrameRelatedDataFromElement.GetFrameFromStud(pickedStud);
                        var stagingFH =
                            ExtractFrameRelatedDataFromElement.GetFramedHostObjectFromStud(pickedStud);
                        if (stagingFH != null && studFrame != null)
                        {
                            _currentHostObject = stagingFH;
                            _currentFrame = studFrame;
                        }
                        else
                        {
                            pickedStud = null;
                        }

                        // Only vertical studs may be added on an arc host. Other element types
                        // drop the pick there, although host and frame stay set. stagingFH cannot
                        // be null here, because a null host has already cleared pickedStud.
                        if (pickedStud != null && pickOnlyOfType != AdditionalElementType.Vertical &&
                            stagingFH.IsArc())
                        {
                            pickedStud = null;
                        }
                    }
                }
                else
                {
                    // With a frame set, the pick is limited to its vertical studs, or to its
                    // horizontal elements for support studs.
                    ISelectionFilter studSelectionFilter =
                        new OnlyVerticalStudSelectionFilter(_doc, _currentFrame);
                    var prompt2 = FramingLocalizationUtils.GetString("messageSelectVerticalStud");
                    if (pickOnlyOfType == AdditionalElementType.SupportStudVertical)
                    {
                        studSelectionFilter = new OnlyHorizontalStudSelectionFilter(_currentFrame);
                        prompt2 = Localization.GetString("messageSelectHorizontalElement");
                    }


                    pickedStud = StudSelectionManager.GetSingleStud(_uiDoc, _currentFrame,
                        out pickedPoint, prompt2, studSelectionFilter);
                }
            }
            catch
            {
            }
            finally
            {
                if (isShown)
                {
                    Progress.Show(false, false);
                }
            }
        }

        /// <summary>
        /// Picks any element accepted by the external filter, which is built from the current
        /// host's bottom-to-top and normal directions. A pick that is not a family instance comes
        /// back as null. Exceptions are not caught here; only the progress window is restored.
        /// </summary>
        private void PickStudFromAnyFrame(out XYZ pickedPoint, out FamilyInstance pickedStud,
            AdditionalElementType pickOnlyOfType)
        {
            var isShown = Progress.IsShown;
            if (isShown)
            {
                Progress.Hide();
            }

            try
            {
                var selFilter = ExternalElementSelectionFilter.GetFilter(_currentHostObject.Fv.BottomToTop,
                    _currentHostObject.Fv.Normal);

                var prompt2 = FramingLocalizationUtils.GetString("messageSelectVerticalStud");

                pickedStud =
                    SelectionUtils.PromptUserToSelectInModel(_uiDoc, ObjectType.Element, selFilter, prompt2, out pickedPoint, true) as
                        FamilyInstance;
                _uiDoc.ClearSelection();
            }
            finally
            {
                if (isShown)
                {
                    Progress.Show(false, false);
                }
            }
        }

        /// <summary>
        /// Sets one horizontal element's offset from the group's main data. In a row situation it
        /// is the same offset; otherwise it is the offset plus the spacing times the element's
        /// zero-based position. Example: offset 200, spacing 400 and element 4 give 200 + 400·3 =
        /// 1400. DistanceFromMeasureSegment follows the result. On any exception the copy keeps
        /// what it had.
        /// </summary>
        public static void CalculateOffsetsHorizontal(AdditionalElementCreateData mainGroupSegment,
            AdditionalElementCreateData currentSegment)
        {
            try
            {
                if (mainGroupSegment.IsRowSituation())
                {
                    currentSegment.NoggingSettings.Settings.Array1.Offset =
                        mainGroupSegment.NoggingSettings.Settings.Array1.Offset;
                }
                else
                {
                    currentSegment.NoggingSettings.Settings.Array1.Offset =
                        mainGroupSegment.NoggingSettings.Settings.Array1.Offset +
                        mainGroupSegment.NoggingSettings.Settings.Array1.Spacing * (currentSegment.NumberInGroup - 1);
                }

                currentSegment.DistanceFromMeasureSegment =
                    currentSegment.NoggingSettings.Settings.Array1.Offset;
            }
            catch
            {
            }
        }

        /// <summary>
        /// Vertical counterpart with no row case: offset 100, spacing 600 and element 2 give 700,
        /// which is written to both Offset and DistanceFromLock.
        /// </summary>
        public static void CalculateOffsetsVertical(AdditionalVerticalCreateData mainGroupSegment,
            AdditionalVerticalCreateData currentSegment)
        {
            try
            {
                var offset = mainGroupSegment.Settings.LockToElementSettings.Offset +
                             (currentSegment.NumberInGroup - 1) *
                             mainGroupSegment.Settings.LockToElementSettings.Spacing;
                currentSegment.Settings.LockToElementSettings.Offset = offset;

                currentSegment.Settings.LockToElementSettings.DistanceFromLock = offset;
            }
            catch
            {
            }
        }


        /// <summary>
        /// Deletes additional elements from a selection the user makes when prompted.
        /// </summary>
        public static Result PromptToDeleteAdditionalElement(UIDocument uiDoc)
        {
            return PromptToDeleteAdditionalElementMultiSelect(uiDoc);
        }

        /// <summary>
        /// Takes one selection that accepts studs of additional elements, braces or any stud. It
        /// hands the same stud–frame pairs to three steps in order: delete additional elements,
        /// restore copied studs, delete braces. Only the brace step's result is returned; the first
        /// step's result is ignored.
        /// </summary>
        public static Result DeleteAdditionalElementsOrBraceOrCopiedElements(UIDocument uiDoc)
        {
            var selFilter1 = new StudInAdditionalSelectionFilter(new StudSelectionFilter(), false,
                AdditionalElementType.Horizontal, true);

            var selFilter2 = new BraceSelectionFilter();

            var selFilter3 = new StudSelectionFilter();

            var allSelFilter1 = new LogicalOrSelectionFilter(selFilter1, selFilter2, selFilter3);

            var hostsAndStudsWithFrames = WallStudSelectionManager.GetSelectedStudsWithFramePairs(uiDoc,
                allSelFilter1, FramingLocalizationUtils.GetString("messageSelectStudInAdditional"), null, false, true);

            PromptToDeleteAdditionalElementMultiSelect(uiDoc, hostsAndStudsWithFrames);

            DeleteCopiedElementService.PromptToRestoreSelectedDeletedStuds(uiDoc, hostsAndStudsWithFrames);

            return MultiHostBracingService.PromptToDeleteBrace(uiDoc, hostsAndStudsWithFrames);
        }

        /// <summary>
        /// Deletes each selected additional element, using the given pairs or, when none are given,
        /// asking the user to select. Frame entries with an empty element list are skipped.
        /// </summary>
        public static Result PromptToDeleteAdditionalElementMultiSelect(UIDocument uiDoc,
            List<WallStudSelectionManager.FrameHostAndStudsWithFrame> customHostsAndStudsWithFrames = null)
        {
            Result result = Result.Succeeded;

            try
            {
                var selFilter1 = new StudInAdditionalSelectionFilter(new StudSelectionFilter(), false,
                    AdditionalElementType.Horizontal, true);
                var hostsAndStudsWithFrames = customHostsAndStudsWithFrames ?? WallStudSelectionManager 
                    .GetSelectedStudsWithFramePairs(uiDoc, selFilter1,
                        FramingLocalizationUtils.GetString("messageSelectStudInAdditional"), null, false, true);

                uiDoc.ClearSelection();

                // onlyOne holds when there is one host with one frame entry, even if that entry
                // lists several elements. It is passed to every delete prompt. When it is false,
                // each frame is updated here once all of its elements have been handled.
                var onlyOne = hostsAndStudsWithFrames.Count == 1 &&
                              hostsAndStudsWithFrames[0].StudsInFrames.Count == 1;
                foreach (var wallAndStudsWithFrame in hostsAndStudsWithFrames)
                {
                    foreach (var studsInFrame in wallAndStudsWithFrame.StudsInFrames)
                    {
                        if (studsInFrame.Item1.Any())
                        {
                            foreach (var familyInstance in studsInFrame.Item1)
                            {
                                AdditionalElementManager.PromtToDeleteAdditionalElement(familyInstance, onlyOne,
                                    studsInFrame.Item2, wallAndStudsWithFrame.FrameHost);
                            }

                            if (!onlyOne)
                            {
                                // A true result from UpdateFrame ends the whole command at once
                                // with Cancelled, and later frames and hosts are left unprocessed.
                                // Exceptions anywhere are caught and give Failed.
                                if (FramingUpdater.GetUpdaterForFrame(wallAndStudsWithFrame.FrameHost,
                                        studsInFrame.Item2).UpdateFrame(studsInFrame.Item2, true))
                                {
                                    return Result.Cancelled;
                                }
                            }
                        }
                    }
                }
            }
            catch
            {
                result = Result.Failed;
            }

            return result;
        }
    }
}
