/*
 * Handles wall openings whose profile cuts into the left or right edge of a frame. For each cut
 * side it strips king studs, trimmers and offsets, then adds side cripples above and below the cut
 * and links the neighbouring top or bottom plate segment to each new cripple. A manager is built
 * per opening: ApplyConstraintsIfSideCutOutOpening adjusts the opening settings, and
 * AddCrippleSides then builds the cripples and refreshes start/end data. The static members work
 * on profiles: they detect cut-outs by Tag substrings, collect their outlines, remove their curves
 * from the frame profile and merge split side lines back into one, and record stable edge
 * references. Most steps catch and drop exceptions, so a failing step keeps whatever changes it
 * already made.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LanmeNo.Geometry;
using LanmeNo.Geometry.DataClasses;
using LanmeNo.Geometry.Extensions;
using LanmeNo.GeometryAnalyzer.Analyzers;
using LanmeNo.GeometryAnalyzer.ValueObjects;
using LanmeNo.Revit.Extentions.Utilities;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Profile;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Openings;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.Cripples.Bottom;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.Cripples.Top;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.Joins;
using LanmeNo.Revit.FramingExtensions4D.Classes.Intersect;
using LanmeNo.Revit.FramingExtensions4D.Classes.Mark;
using LanmeNo.Revit.FramingExtensions4D.Classes.Profile;
using LanmeNo.Revit.FramingExtensions4D.Classes.Services.Search;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using LanmeNo.ElementUtils;
using LanmeNo.ElementUtils.StorageClasses;
using LanmeNo.Revit.FramingExtensions4D;
using LanmeNo.Revit.FramingExtensions4D.Classes.Analysis.Profile;
using LanmeNo.Revit.FramingExtensions4D.Classes.Bounding;
using LanmeNo.Revit.FramingExtensions4D.Frame;
using LanmeNo.Revit.FramingExtensions4D.FramingJoins;
using Autodesk.Revit.DB;
using FaceClosedLoopsAnalyzer = LanmeNo.Revit.FramingExtensions4D.Classes.Analysis.Profile.FaceClosedLoopsAnalyzer;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.SideCutOutOpening
{
    /// <summary>
    /// Holds one opening together with its frame, host, document, intersection provider and cripple
    /// family symbol. The symbol is used for both top and bottom side cripples, and its B value
    /// sets the sideways shift of their insert points.
    /// </summary>
    public class SideCutOutOpeningManager
    {
        /// <summary>
        /// Tags are matched with Contains, not equality, so one profile Tag can carry several
        /// markers and match more than one test below.
        /// </summary>
        public const string LeftSideCutOutOpeningTag = "LeftSideCutOutOpening";
        public const string RightSideCutOutOpeningTag = "RightSideCutOutOpening";
        public const string TopBottomSideCutOutOpeningTag = "TopBottomSideCutOutOpening";
        /// <summary>
        /// Static switch passed to the left and right validity checks in
        /// NullifySidesIfHasSideCutOutOpening; being static, it applies to every frame processed
        /// afterwards.
        /// </summary>
        public static bool IncludeTopBottomSideCutOpenings;
        private readonly FrameOpening _fOpening;
        private readonly TotalFrame _frame;
        private readonly Document _doc;
        private readonly IProfileIntersectionProvider _intersectManager;
        private readonly FramingHost _frameHost;
        private readonly FamilySymbol _topCrippleSymbol;

        public SideCutOutOpeningManager(FrameOpening fOpening, TotalFrame frame, FramingHost frameHost, Document doc,
            IProfileIntersectionProvider intersectManager, FamilySymbol topCrippleSymbol)
        {
            _topCrippleSymbol = topCrippleSymbol;
            _frameHost = frameHost;
            _intersectManager = intersectManager;
            _doc = doc;
            _frame = frame;
            _fOpening = fOpening;
        }

        /// <summary>
        /// For each cut side it clears the king studs, the trimmer count, the bottom trimmer beam
        /// count and that side's offset. It then lowers IsTopValid or IsBottomValid when the
        /// opening's top or bottom side fails its check. AddSideTopCripple reads IsTopValid, so
        /// this method should run before AddCrippleSides.
        /// </summary>
        public void ApplyConstraintsIfSideCutOutOpening()
        {
            if (IsLeftSideCutOut())
            {
                _fOpening.ClearKingStudsOnSide(FrameSide.Left);
                // Symmetry is turned off once only one side has been cleared, so the king and
                // trimmer settings of the two sides stop being shared.
                _fOpening.OpeningSettings.CustomKingType.IsSymetrical = false;
                _fOpening.TrimmerStudsManager.ClearStudCount(FrameSide.Left);
                _fOpening.OpeningSettings.CustomTrimmerType.IsSymetrical = false;
                _fOpening.OpeningSettings.CustomBottomTrimmerType.NullifyBeamCount(FrameSide.Left);

                _fOpening.OpeningInfo.OffsetInfo.ClearLeftOffset();
            }

            if (IsRightSideCutOut())
            {
                _fOpening.ClearKingStudsOnSide(FrameSide.Right);
                _fOpening.OpeningSettings.CustomKingType.IsSymetrical = false;
                _fOpening.TrimmerStudsManager.ClearStudCount(FrameSide.Right);
                _fOpening.OpeningSettings.CustomTrimmerType.IsSymetrical = false;
                _fOpening.OpeningSettings.CustomBottomTrimmerType.NullifyBeamCount(FrameSide.Right);

                _fOpening.OpeningInfo.OffsetInfo.ClearRightOffset();
            }

            // This method only lowers these flags; it never sets them back to true, so a flag
            // cleared on an earlier run stays false here.
            if (!_fOpening.OpeningInfo.IsOpeningTopSideValid())
            {
                _fOpening.OpeningInfo.IsTopValid = false;
            }

            if (!_fOpening.OpeningInfo.IsOpeningBottomSideValid())
            {
                _fOpening.OpeningInfo.IsBottomValid = false;
            }
        }

        /// <summary>
        /// A side counts as cut out when its validity check, called with true, fails; the left test
        /// works the same way.
        /// </summary>
        private bool IsRightSideCutOut()
        {
            return !_fOpening.OpeningInfo.IsOpeningRightSideValid(true);
        }

        private bool IsLeftSideCutOut()
        {
            return !_fOpening.OpeningInfo.IsOpeningLeftSideValid(true);
        }

        /// <summary>
        /// The two sides are tested independently, so an opening cut on both edges gets cripples on
        /// both sides in one call.
        /// </summary>
        public void AddCrippleSides()
        {
            if (IsLeftSideCutOut())
            {
                AddCrippleOnSide(FrameSide.Left);
            }

            if (IsRightSideCutOut())
            {
                AddCrippleOnSide(FrameSide.Right);
            }
        }

        /// <summary>
        /// A top cripple needs a valid top side and a header with beams; a bottom cripple needs a
        /// valid bottom side and sill beams. Start/end data is recomputed afterwards even when
        /// neither cripple was added.
        /// </summary>
        private void AddCrippleOnSide(FrameSide side)
        {
            if (_fOpening.OpeningInfo.IsOpeningTopSideValid() && _fOpening.OpeningHeader.HasAnyBeams(_doc))
            {
                AddSideTopCripple(side);
            }

            if (_fOpening.OpeningInfo.IsOpeningBottomSideValid() && _fOpening.OpeningSill.HasSillBeams(_doc))
            {
                AddSideBottomCripple(side);
            }
            
            // StartEndDataSetter is built with null as its second argument and runs after both
            // cripple steps have finished.
            new StartEndDataSetter(_frame, null).SetStartEndData(_fOpening, _doc); 
        }

        /// <summary>
        /// The insert point is placed at the top line end on the given side. TopCrippleUpdater then
        /// gives the insert line and the plate it meets, and the cripple beam is created or updated
        /// and registered with the overlay manager. The beam is marked out when too short,
        /// overlapping cripples of the same opening are cleared, and the plate is linked to the new
        /// beam. Any exception ends the method quietly.
        /// </summary>
        private void AddSideTopCripple(FrameSide side)
        {
            try
            {
                // When the top side was flagged invalid, the existing top cripples are deleted
                // instead of a new one being placed.
                if (!_fOpening.OpeningInfo.IsTopValid)
                {
                    FrameDeleter.Delete((TrimmerStudManager)_fOpening.TopCrippleStudsManager, _doc);
                    return;
                }

                // Flags the last beam slot on the chosen segment as the side cripple and reports
                // its index through totalCounter.
                VerticalFrameSegment attachToSegment = GetTopCrippleSegmentToAttachTo(out FramingBeam fb, out int totalCounter);

                var insertLineEndPoint = XYZ.Zero;

                var sideEndOfInsertLine = 0;

                // Shift is half the cripple symbol's B along LeftToRight. Example: B = 0.3 gives
                // +0.15 on the left; on the right it becomes -0.15 and the line's end point (index
                // 1) is used instead of the start.
                XYZ sideProvider = _frame.CommonWallFrameInfo.FrameV.LeftToRight *
                                   _topCrippleSymbol.GetB() / 2.0;

                if (side == FrameSide.Right)
                {
                    sideProvider = -sideProvider;

                    sideEndOfInsertLine = 1;
                }

                insertLineEndPoint = _fOpening.OpeningInfo.GetTopLine(_frame.CommonWallFrameInfo.FrameV).GetEndPoint(sideEndOfInsertLine)
                               + sideProvider;

                Level hostLevel = LevelUtils.GetLevel(_frameHost.DirectFrameHost);

                var segmentAndHeader = new SharedSegmentAndHeader(_fOpening, _doc, _frame);
                TopCrippleUpdater topCrippleUpdater = TopCrippleUpdater.GetTopCrippleUpdater(_frameHost, _frame, _fOpening, _intersectManager, hostLevel,
                    _topCrippleSymbol, segmentAndHeader, _fOpening.TopCrippleStudsManager);

                // The top offset feeds the line provider, and insertLineEndPoint goes in by ref,
                // so the provider may move it.
                double topOffset = _fOpening.GetTopOffset(true);

                CrippleInsertLineData cripleInsertLineData = topCrippleUpdater
                    .GetLineProvider(_fOpening.OpeningInfo.OpeningUID, topOffset).GetTopCrippleInsertLineData(ref insertLineEndPoint);

                // TopUID is overwritten only when the provider found a plate; otherwise the
                // segment keeps its previous value.
                if (cripleInsertLineData.TopUID != null)
                {
                    attachToSegment.TopUID = cripleInsertLineData.TopUID;
                }

                Line normalInsertLine = cripleInsertLineData.InsertLine;
                // The top intersection is recorded on the flagged beam even when no insert line
                // comes back.
                fb.JoinstoOnEnd = cripleInsertLineData.TopIntersectCustom;
                if (normalInsertLine != null)
                {
                    // Rotation callback handed to the updater: it orients the beam along
                    // LeftToRight, reversed for right-side cripples when the steel tool is active.
                    Action<FamilyInstance, FramingBeam> rotateBeingCooperationWithCreatingTool = (b, framingBeam) =>
                    {
                        XYZ vector = _frame.CommonWallFrameInfo.FrameV.LeftToRight;
                        if (GLOBAL_STATE.IsSteelTool() && side == FrameSide.Right)
                        {
                            vector = vector.Negate();
                        }
                        CommonTypeInfoBase.RotateBeamRevit(_frame.GetCreateBeamData(), b, vector, false, framingBeam);
                    };

                    Element sideCripple = topCrippleUpdater.CreateUpdateTopCrippleBeam(attachToSegment, totalCounter, ref normalInsertLine,
                        _fOpening.OpeningInfo.OpeningUID, rotateBeingCooperationWithCreatingTool);
                    if (sideCripple != null)
                    {
                        // Registered under this opening's UID as a top cripple stud.
                        OpeningUpdater.OverlayManagerSingelton.Add(sideCripple, StudType.TopCrippleStud, _fOpening.OpeningInfo.OpeningUID);

                        // Clear length is the insert line length minus half of each flange.
                        // Example: a 2.0 line with 0.1 top and 0.1 bottom flanges gives 1.9; with
                        // MinimalCripleCutLength 2.0 the cripple is marked out.
                        var newLength = CurveUtils.GetLength(normalInsertLine) - cripleInsertLineData.TopFlange / 2 - cripleInsertLineData.BottomFlange / 2;
                        if (newLength < _frame.CommonWallFrameInfo.ToolsSettings.MinimalCripleCutLength)
                        {
                            OpeningUpdater.OverlayManagerSingelton.AddElementToMarkOut(sideCripple);
                        }

                        // Gathers this opening's top-cripple boxes, separates the one that holds
                        // the new cripple (ignoring deleted elements through IsValidObject), and
                        // passes the rest together with that box to the overlay manager.
                        List<OrientedBoundingBoxFromElementsWithOpeningInfo> crippleBoxes = OpeningUpdater
                            .OverlayManagerSingelton.CantCrossBoxes
                            .FindAll(x => x.StudType == StudType.TopCrippleStud && x.OpeningUid == _fOpening.OpeningInfo.OpeningUID);

                        OrientedBoundingBoxFromElementsWithOpeningInfo existingBox =
                            crippleBoxes.Find(x => x.Beams.Where(y => y.IsValidObject).Any(y => y.Id == sideCripple.Id));
                        crippleBoxes.RemoveAll(x => x.Beams.Where(y => y.IsValidObject).Any(y => y.Id == sideCripple.Id));

                        OpeningOverlayManager.DeleteOutIntersectingElementsInSameOpening(crippleBoxes,
                            new List<OrientedBoundingBoxFromElementsWithOpeningInfo>() { existingBox }, false);

                        // The plate UID comes from the line data, and the plate is linked only
                        // when the frame finds a segment for it.
                        SetPlateToConnectToThisCripple(side, cripleInsertLineData.TopUID, sideCripple);
                    }
                }
            }
            catch
            {
                // ignored
            }
        }

        /// <summary>
        /// Looks up the top or bottom plate segment by UID and stores a lengthening toward the
        /// cripple, using the negated face offset of the cripple symbol. Right-side cripples attach
        /// at the segment End and left-side ones at Start; when no segment matches, nothing
        /// changes.
        /// </summary>
        private void SetPlateToConnectToThisCripple(FrameSide side, string plateSegmentUid, Element crippleBeam)
        {
            ProfileSegment topOrBottomSegment = _frame.SearchTopBottomSegment(plateSegmentUid);
            if (topOrBottomSegment != null)
            {
                if (side == FrameSide.Right)
                {
                    topOrBottomSegment.SideCutOpeningConnection.End = new LengthenPlateNearSideCutOpening(
                        -BeamCreator.GetFaceOffset(_topCrippleSymbol), crippleBeam);
                }
                else
                {
                    topOrBottomSegment.SideCutOpeningConnection.Start = new LengthenPlateNearSideCutOpening(
                        -BeamCreator.GetFaceOffset(_topCrippleSymbol), crippleBeam);
                }
            }
        }

        /// <summary>
        /// Follows the top version but uses the bottom line and BottomCrippleUpdater. It does not
        /// read IsBottomValid or mark short cripples, and it links the plate named by the segment's
        /// BottomUID.
        /// </summary>
        private void AddSideBottomCripple(FrameSide side)
        {
            try
            {
                VerticalFrameSegment attachToSegment = GetBottomCrippleSegmentToAttachTo(out FramingBeam fb, out int totalCounter);

                var insertLineEnd = XYZ.Zero;
                var insertLineEndPoint = XYZ.Zero;

                var sideEndOfInsertLine = 0;

                XYZ sideProvider =  _frame.CommonWallFrameInfo.FrameV.LeftToRight * _topCrippleSymbol.GetB() / 2.0;

                if (side == FrameSide.Right)
                {
                    sideProvider = -sideProvider;

                    sideEndOfInsertLine = 1;
                }

                 // insertLineEnd and insertLineEndPoint start at the same point; the first goes to
                 // the updater by value, and the second by ref so the updater can move it.
                 insertLineEnd = _fOpening.OpeningInfo.GetBottomLine(_frame.CommonWallFrameInfo.FrameV).GetEndPoint(sideEndOfInsertLine)
                    + sideProvider;

                insertLineEndPoint = _fOpening.OpeningInfo.GetBottomLine(_frame.CommonWallFrameInfo.FrameV).GetEndPoint(sideEndOfInsertLine)
                               + sideProvider;

                Level hostLevel = LevelUtils.GetLevel(_frameHost.DirectFrameHost);

                BottomCrippleUpdater bottomCrippleUpdater = BottomCrippleUpdater.GetBottomCrippleUpdater(_frameHost, _frame, _fOpening, _intersectManager,
                    hostLevel, _topCrippleSymbol);

                // Both values start at zero and are filled through ref by
                // GetBottomCrippleInsertLine, then reused by the create call.
                double topOffset = 0;
                double totalBottomOffset = 0;

                _fOpening.GetTopOffset(true);

                // Builds the insert line from the sill, the bottom offset and the beam index; a
                // null result means no cripple is placed.
                Line normalInsertLine = bottomCrippleUpdater.GetBottomCrippleInsertLine(attachToSegment,
                    new SharedSegmentAndSill(_fOpening, _doc, _frame),
                    _fOpening.OpeningInfo.OpeningUID, _frame.CommonWallFrameInfo.FrameV.BottomToTop, _fOpening.GetBottomOffset(true), totalCounter,
                    insertLineEnd, ref totalBottomOffset, ref insertLineEndPoint, ref topOffset, out PointAndElement intersectInfo);

                if (normalInsertLine != null)
                {
                    Action<FamilyInstance, FramingBeam> rotateBeingCooperationWithCreatingTool = (b, framingBeam) =>
                    {
                        XYZ vector = _frame.CommonWallFrameInfo.FrameV.LeftToRight;
                        if (GLOBAL_STATE.IsSteelTool() && side == FrameSide.Right)
                        {
                            vector = vector.Negate();
                        }
                        CommonTypeInfoBase.RotateBeamRevit(_frame.GetCreateBeamData(), b, vector, false, framingBeam);
                    };

                    // Creates or updates the beam through the bottom cripple manager, using a
                    // fresh SharedSegmentAndSill and the same rotation callback pattern as the top
                    // cripple.
                    Element bottomCripple = bottomCrippleUpdater.CreateUpdateBottomCrippleBeam( _fOpening.BottomCrippleStudsManager, attachToSegment, 
                        new SharedSegmentAndSill(_fOpening, _doc, _frame),
                        _frame.CommonWallFrameInfo.FrameV.LeftToRight,
                        _fOpening.OpeningInfo.OpeningUID, totalCounter, normalInsertLine, totalBottomOffset, topOffset, rotateBeingCooperationWithCreatingTool);
                    if (bottomCripple != null)
                    {
                        // Same overlap handling as for top cripples, filtered to this opening's
                        // bottom cripple studs.
                        List<OrientedBoundingBoxFromElementsWithOpeningInfo> crippleBoxes = OpeningUpdater
                            .OverlayManagerSingelton.CantCrossBoxes
                            .FindAll(x => x.StudType == StudType.BottomCripleStud && x.OpeningUid == _fOpening.OpeningInfo.OpeningUID);

                        OrientedBoundingBoxFromElementsWithOpeningInfo existingBox
                            = crippleBoxes.Find(x => x.Beams.Where(y => y.IsValidObject).Any(y => y.Id == bottomCripple.Id));
                        crippleBoxes.RemoveAll(x => x.Beams.Where(y => y.IsValidObject).Any(y => y.Id == bottomCripple.Id));

                        OpeningOverlayManager.DeleteOutIntersectingElementsInSameOpening(crippleBoxes,
                            new List<OrientedBoundingBoxFromElementsWithOpeningInfo>() { existingBox }, false);

                        SetPlateToConnectToThisCripple(side, attachToSegment.BottomUID, bottomCripple);
                    }
                }
            }
            catch
            {
                // ignored
            }
        }

        /// <summary>
        /// Uses the right segment of the top cripple manager for new custom cripples and the left
        /// one otherwise. totalCounter is Count - 1, so the call asks for Count beams and the last
        /// existing beam is flagged. Example: 3 beams gives index 2, and beams 0 and 1 lose their
        /// elements if they carry the flag. With an empty list the index is -1 and indexing throws,
        /// which the caller's catch absorbs.
        /// </summary>
        private VerticalFrameSegment GetTopCrippleSegmentToAttachTo(out FramingBeam fb, out int totalCounter)
        {
            VerticalFrameSegment segment;
            if (BottomCrippleUpdaterFactory.IsNewCustomCripples(_fOpening?.TopCrippleStudsManager))
            {
                segment = _fOpening.TopCrippleStudsManager.GetRightSegment();
            }
            else
            {
                segment = _fOpening.TopCrippleStudsManager.GetLeftSegment();
            }

            totalCounter = segment.ProfileCurve.FramingBeamsMngr.FramingBeams.Count - 1;
            segment.RemoveAddSegmentFramingBeams(totalCounter + 1, _doc);
            fb = segment.ProfileCurve.FramingBeamsMngr.FramingBeams[totalCounter];
            fb.SetSetting("SideCutOutCripple", true);

            // Earlier flagged beams have their elements and split parts deleted, so repeated runs
            // do not leave older side cripples in the model.
            for (var i = 0; i < totalCounter; i++)
            {
                if (segment.ProfileCurve.FramingBeamsMngr.FramingBeams[i].HasSetting("SideCutOutCripple"))
                {
                    segment.ProfileCurve.FramingBeamsMngr.FramingBeams[i].GetBeamAndSplittedBeams(_doc, true).DeleteElements(_doc);
                }
            }

            return segment;
        }

        /// <summary>
        /// Same selection and clean-up as the top version but without RemoveAddSegmentFramingBeams,
        /// so it works on the beam list as it stands.
        /// </summary>
        private VerticalFrameSegment GetBottomCrippleSegmentToAttachTo(out FramingBeam fb, out int totalCounter)
        {
            VerticalFrameSegment segment;
            if (BottomCrippleUpdaterFactory.IsNewCustomCripples(_fOpening?.BottomCrippleStudsManager))
            {
                segment = _fOpening.BottomCrippleStudsManager.GetRightSegment();
            }
            else
            {
                segment = _fOpening.BottomCrippleStudsManager.GetLeftSegment();
            }

            totalCounter = segment.ProfileCurve.FramingBeamsMngr.FramingBeams.Count - 1;
            fb = segment.ProfileCurve.FramingBeamsMngr.FramingBeams[totalCounter];
            fb.SetSetting("SideCutOutCripple", true);

            for (var i = 0; i < totalCounter; i++)
            {
                if (segment.ProfileCurve.FramingBeamsMngr.FramingBeams[i].HasSetting("SideCutOutCripple"))
                {
                    segment.ProfileCurve.FramingBeamsMngr.FramingBeams[i].GetBeamAndSplittedBeams(_doc, true).DeleteElements(_doc);
                }
            }

            return segment;
        }

        /// <summary>
        /// For openings with a profile that is a side cut-out, trims the header or sill beams where
        /// they cross the last top cripple's line, then the last bottom cripple's line. It reports
        /// which end moved through joinsToOnStart or joinsToOnEnd.
        /// </summary>
        private void FixHeaderSillAndSideCrippleIntersectionAndData(FrameOpening fOpening,
            List<FamilyInstance> headerSillBeams, StudType studType, bool setStartData, bool setEndData,
            ref FamilyInstance joinsToOnStart, ref FamilyInstance joinsToOnEnd)
        {
            if (fOpening.OpeningInfo.HasProfileAndIsSideCutOutOpening())
            {
                bool crippleAdjusted = false;
                int endIndex = -1;
                var lastOrDefault = fOpening.GetTopCrippleBeams(_doc).LastOrDefault();

                Curve upperCurve;
                if (lastOrDefault != null)
                {
                    // The cripple line is made unbound so a crossing is found even when the beam
                    // stops short of the header.
                    upperCurve = CurveUtils.MakeUnbound(lastOrDefault.GetLocationCurveCurve());
                    crippleAdjusted = FixEndPointsToIntersection(upperCurve, headerSillBeams, out endIndex);
                }

                var lastBottomCripple = fOpening.GetBottomCrippleBeams(_doc).LastOrDefault();
                if (lastBottomCripple != null)
                {
                    Curve sillCurve = CurveUtils.MakeUnbound(lastBottomCripple.GetLocationCurveCurve());
                    // This overwrites crippleAdjusted and endIndex from the top pass whenever a
                    // bottom cripple exists.
                    crippleAdjusted = FixEndPointsToIntersection(sillCurve, headerSillBeams, out endIndex);
                    
                }

                if (crippleAdjusted)
                {
                    // endIndex 0 means the beam's start moved to the crossing and 1 means its end
                    // did; the value assigned is the last top cripple.
                    if (endIndex == 0)
                    {
                        joinsToOnStart = lastOrDefault;
                    }
                    else if (endIndex == 1)
                    {
                        joinsToOnEnd = lastOrDefault;
                    }
                }
            }
        }

        /// <summary>
        /// For each beam whose location line meets testCurve, moves the nearer end to the crossing
        /// and reassigns the location curve using the frame's DissallowJoins setting. Example: a
        /// line (0,0)-(10,0) crossed at (2,0) becomes (2,0)-(10,0) with fixedEndPoint 0.
        /// fixedEndPoint reflects the last beam that crossed, and an exception stops the loop but
        /// keeps the result so far.
        /// </summary>
        private bool FixEndPointsToIntersection(Curve testCurve, List<FamilyInstance> beams, out int fixedEndPoint)
        {
            fixedEndPoint = -1;
            bool crippleAdjusted = false;
            
            try
            {
                foreach (FamilyInstance header in beams)
                {
                    var line = header.GetLocationCurveLine();
                    XYZ intersection = testCurve.GetCurvesIntersectionPoint(line);
                    if (intersection != null)
                    {
                        Line newLine;
                        // On a tie the else branch runs, so the end point (index 1) is moved.
                        if (line.GetEndPoint(0).DistanceTo(intersection) < line.GetEndPoint(1).DistanceTo(intersection))
                        {
                            newLine = LineUtils.NewLineBound(intersection, line.GetEndPoint(1));
                            fixedEndPoint = 0;
                        }
                        else
                        {
                            newLine = LineUtils.NewLineBound(line.GetEndPoint(0), intersection);
                            fixedEndPoint = 1;
                        }

                        if (newLine != null)
                        {
                            crippleAdjusted = true;
                            header.AssignLocationCurve(newLine, null, null, _frame.CommonWallFrameInfo.ToolsSettings.DissallowJoins.Value);
                        }
                    }
                }
            }
            catch
            {
                // ignored
            }

            return crippleAdjusted;
        }

        /// <summary>
        /// A null manager is ignored; otherwise its openings and frame are passed to the overload
        /// below.
        /// </summary>
        public static void NullifySidesIfHasSideCutOutOpening(WallFramingManager frameManager)
        {
            if (frameManager != null)
            {
                NullifySidesIfHasSideCutOutOpening(frameManager.FrameHostOpenings, frameManager.Frame);
            }
        }

        /// <summary>
        /// If any opening fails the left validity check, the frame's left end segment gets a custom
        /// join with its beam count nulled; the right side is handled separately in the same way.
        /// Null arguments leave the frame unchanged.
        /// </summary>
        public static void NullifySidesIfHasSideCutOutOpening(List<FrameOpening> frameHostOpenings, TotalFrame frame)
        {
            try
            {
                if (frameHostOpenings != null && frame != null)
                {
                    if (frameHostOpenings.Any(x => !x.OpeningInfo.IsOpeningLeftSideValid(IncludeTopBottomSideCutOpenings)))
                    {
                        frame.GetLeftEndFrameSegment().EndType = FrameEndType._CustomJoin;
                        frame.GetLeftEndFrameSegment().ConnectionConfig.CustomConnection.NullifyBeamCount();
                    }

                    if (frameHostOpenings.Any(x => !x.OpeningInfo.IsOpeningRightSideValid(IncludeTopBottomSideCutOpenings)))
                    {
                        frame.GetRightEndFrameSegment().EndType = FrameEndType._CustomJoin;
                        frame.GetRightEndFrameSegment().ConnectionConfig.CustomConnection.NullifyBeamCount();
                    }
                }
            }
            catch
            {
                // ignored
            }
        }

        /// <summary>
        /// Returns one outline per closed loop whose profile is tagged as a left or right cut-out.
        /// The profile is attached to the outline, where
        /// SideProfileCutOpeningAddedAsFrameProfileOpening reads it back. If an exception occurs,
        /// the outlines gathered so far are returned.
        /// </summary>
        public static List<ExtendedOutline> AnalyzeSideProfileCutOpenings(FaceClosedLoopsAnalyzer openingProfileAnalyzer)
        {
            var sideProfileOpeningOutlines = new List<ExtendedOutline>();
            try
            {
                foreach (var closedLoop in openingProfileAnalyzer.ClosedLoopsOfFace.FindAll(
                             x => IsLeftSideCutOutOpening(x.Item1) || IsRightSideCutOutOpening(x.Item1)))
                {
                    ExtendedOutline outline = closedLoop.Item1.Profile.GetOutlineho();
                    outline.Profile = closedLoop.Item1;
                    sideProfileOpeningOutlines.Add(outline);
                }
            }
            catch
            {
                // ignored
            }

            return sideProfileOpeningOutlines;
        }

        /// <summary>
        /// Merges every profile curve that lies on the unbounded line of sideCurveOriginal into one
        /// line, joined in list order and inserted where the first fragment was. Example: three
        /// fragments on the left side are joined, removed and replaced by one line at the first
        /// fragment's index. Zero or one match leaves the list unchanged.
        /// </summary>
        private static void ReplaceShortLinesEqualToSideLineWithOneLine(Curve sideCurveOriginal, List<Curve> frameProfileCurves,
            FrameVectorBase fv)
        {
            try
            {
                if (sideCurveOriginal != null)
                {
                    // Works on a clone so the caller's bounded curve is not made unbound.
                    Curve sideCurve = sideCurveOriginal.Clone();
                    sideCurve.MakeUnbound();

                    List<Curve> shortLines = frameProfileCurves.FindAll(x => x.IsCurvesSubsetOrEqual(sideCurve));
                    if (shortLines.Count > 1)
                    {
                        int indexToInsert =
                            frameProfileCurves.FindIndex(x => x.IsCurvesSubsetOrEqual(sideCurve));
                        var newLine = shortLines[0] as Line;
                        for (var i = 1; i < shortLines.Count; i++)
                        {
                            newLine = newLine.JoinLines(shortLines[i] as Line, fv.Normal);
                        }

                        frameProfileCurves.RemoveAll(x => x.IsCurvesSubsetOrEqual(sideCurve));
                        frameProfileCurves.Insert(indexToInsert, newLine);
                    }
                }
            }
            catch
            {
                // ignored
            }
        }

        /// <summary>
        /// For an outline tagged as a left or right cut-out, swaps the layer profile for one with
        /// the cut-out curves removed and the sides rebuilt. It then records stable edge references
        /// for the cut-out's curves.
        /// </summary>
        public static void SideProfileCutOpeningAddedAsFrameProfileOpening(HostObjectProfileInLayer frameProfileInLayer, ExtendedOutline openingOutline,
            TotalFrame frame)
        {
            try
            {
                SimpleProfileModel asideProfile = openingOutline.Profile;

                if (asideProfile != null)
                {
                    if (IsLeftSideCutOutOpening(asideProfile) || IsRightSideCutOutOpening(asideProfile))
                    {
                        frameProfileInLayer.Profile = RemoveSideCutOpeningsFromProfileReplaceThemWithCleanSide(
                            frameProfileInLayer.Profile, frameProfileInLayer.FrameVectors, asideProfile.Profile);
                        SetDataForOpeningUidGenerationFromEdgeReferences(openingOutline, asideProfile.Profile, frameProfileInLayer, frame);
                    }
                }
            }
            catch
            {
                // ignored
            }
        }

        /// <summary>
        /// Removes profile curves that equal a cut-out curve in either direction, then merges
        /// fragments on the original left and right side lines. Each remaining vertical line has
        /// its fragments merged when all of them are bottom curves or all are top curves of the
        /// original profile. Returns the input array when the cut-out profile is null or anything
        /// throws.
        /// </summary>
        public static CurveArray RemoveSideCutOpeningsFromProfileReplaceThemWithCleanSide(CurveArray profile, FrameVectorBase fv,
            List<Curve> sideCutOutOpeningProfile)
        {
            try
            {
                if (sideCutOutOpeningProfile != null)
                {
                    var newProfileCurves = profile.ToList();

                    newProfileCurves.RemoveAll(
                        x => sideCutOutOpeningProfile.Any(cutOutOpProfileCurve => x.AreEqualInAnyDirection(cutOutOpProfileCurve)));

                    // Side curves are taken from the original profile, so the full side line is
                    // still known after the cut-out curves are removed.
                    ProfileCurveModel profileToCheckSides = BaseProfileManager.GetProfileCurveModel(profile, fv.LeftToRight, fv.BottomToTop);

                    Curve leftSideCurve = profileToCheckSides.LeftSideCurves.FirstOrDefault();
                    Curve rightSideCurve = profileToCheckSides.RightSideCurves.FirstOrDefault();

                    ReplaceShortLinesEqualToSideLineWithOneLine(leftSideCurve, newProfileCurves, fv);
                    ReplaceShortLinesEqualToSideLineWithOneLine(rightSideCurve, newProfileCurves, fv);

                    // verticalCurves is gathered before any merge. A later entry may already be
                    // merged, but its unbounded line then finds only the merged line, giving a
                    // count of 1, and it is skipped.
                    List<Curve> verticalCurves =
                        newProfileCurves.FindAll(x => x.GetVectorOfCurve().IsVectorsEqualAnySide(fv.BottomToTop));

                    // Also built from the original profile; the top and bottom tests below refer
                    // to its curves.
                    ProfileCurveModel profileModel =  BaseProfileManager.GetProfileCurveModel(profile, fv.LeftToRight, fv.BottomToTop);

                    foreach (Curve vertCurve in verticalCurves)
                    {
                        Curve sideCurve = vertCurve.Clone();
                        sideCurve.MakeUnbound();

                        List<Curve> shortLines = newProfileCurves.FindAll(x => x.IsCurvesSubsetOrEqual(sideCurve));

                        if (shortLines.Count > 1)
                        {
                            // Fragments are merged if they are all bottom curves or, failing that,
                            // all top curves; a mixed set is skipped.
                            if (!shortLines.All(vert =>
                                    profileModel.BottomCurves.Any(c => c.AreEqualInAnyDirection(vert))))
                            {
                                if (!shortLines.All(vert =>
                                        profileModel.TopCurves.Any(c => c.AreEqualInAnyDirection(vert))))
                                {
                                    continue;
                                }
                            }

                            ReplaceShortLinesEqualToSideLineWithOneLine(vertCurve, newProfileCurves, fv);
                        }
                    }

                    return newProfileCurves.ConvertToArray();
                }
            }
            catch
            {
                // ignored
            }

            return profile;
        }

        /// <summary>
        /// Both private overloads test only Tag substrings, with no top/bottom filter; a null or
        /// whitespace Tag never counts as a cut-out.
        /// </summary>
        private static bool IsRightSideCutOutOpening(SimpleProfileModel sideCutOutOpeningProfile)
        {
            return !string.IsNullOrWhiteSpace(sideCutOutOpeningProfile.Tag) && sideCutOutOpeningProfile.Tag.Contains(RightSideCutOutOpeningTag);
        }

        private static bool IsLeftSideCutOutOpening(SimpleProfileModel sideCutOutOpeningProfile)
        {
            return !string.IsNullOrWhiteSpace(sideCutOutOpeningProfile.Tag) && sideCutOutOpeningProfile.Tag.Contains(LeftSideCutOutOpeningTag);
        }

        /// <summary>
        /// When includeTopBottomPlatesSidesCutOpenings is false, a tag that also carries
        /// TopBottomSideCutOutOpening is rejected. Example: a Tag holding both markers returns true
        /// by default and false with the flag off.
        /// </summary>
        public static bool IsRightSideCutOutOpening(ProfileCurveModel sideCutOutOpeningProfile, bool includeTopBottomPlatesSidesCutOpenings = true)
        {
            if (!string.IsNullOrWhiteSpace(sideCutOutOpeningProfile.Tag))
            {
                bool rights = sideCutOutOpeningProfile.Tag.Contains(RightSideCutOutOpeningTag);
                if (rights && !includeTopBottomPlatesSidesCutOpenings)
                {
                    rights = !IsTopBottomSideCutOutOpening(sideCutOutOpeningProfile);
                }

                return rights;
            }

            return false;
        }

        /// <summary>
        /// Unlike the right-side test, this one also returns false for a null profile.
        /// </summary>
        public static bool IsLeftSideCutOutOpening(ProfileCurveModel sideCutOutOpeningProfile, bool includeTopBottomPlatesSidesCutOpenings = true)
        {
            if (sideCutOutOpeningProfile != null && !string.IsNullOrWhiteSpace(sideCutOutOpeningProfile.Tag))
            {
                bool leftSides = sideCutOutOpeningProfile.Tag.Contains(LeftSideCutOutOpeningTag);
                if (leftSides && !includeTopBottomPlatesSidesCutOpenings)
                {
                    leftSides = !IsTopBottomSideCutOutOpening(sideCutOutOpeningProfile);
                }

                return leftSides;
            }

            return false;
        }

        public static bool IsTopBottomSideCutOutOpening(ProfileCurveModel sideCutOutOpeningProfile)
        {
            return !string.IsNullOrWhiteSpace(sideCutOutOpeningProfile.Tag) && sideCutOutOpeningProfile.Tag.Contains(TopBottomSideCutOutOpeningTag);
        }

        /// <summary>
        /// Corner cut-outs are detected by the CornerTop and CornerBottom Tag substrings.
        /// </summary>
        public static bool IsTopCornerCutOutOpening(ProfileCurveModel sideCutOutOpeningProfile)
        {
            return !string.IsNullOrWhiteSpace(sideCutOutOpeningProfile.Tag) && sideCutOutOpeningProfile.Tag.Contains(("CornerTop"));
        }

        public static bool IsBottomCornerCutOutOpening(ProfileCurveModel sideCutOutOpeningProfile)
        {
            return !string.IsNullOrWhiteSpace(sideCutOutOpeningProfile.Tag) && sideCutOutOpeningProfile.Tag.Contains(("CornerBottom"));
        }


        /// <summary>
        /// Gets the host face used for opening analysis and walks its longest edge loop and then
        /// each inner loop. For every edge whose curve, compared as a line, equals one of
        /// frameProfileCurves in either direction, it stores a stable reference on the outline. An
        /// exception stops the walk, leaving the references set so far.
        /// </summary>
        public static void SetDataForOpeningUidGenerationFromEdgeReferences(ExtendedOutline openingOutline,
            List<Curve> frameProfileCurves, HostObjectProfileInLayer frameProfileInLayer, TotalFrame frame)
        {
            try
            {
                var host = frameProfileInLayer.Host;

                Face face = host.GetFaceForOpeningAnalysis(frame.CommonWallFrameInfo.ToolsSettings.FrameLayersByCurrentLayerProfile,
                    frameProfileInLayer.ProfilePlane.FramePlane);

                foreach (Edge edge in face.EdgeLoops.GetLongestEdgeLoop())
                {
                    Curve edgeCurve = edge.AsCurve();
                    if (frameProfileCurves.Any(x => x.AreEqualInAnyDirection(edgeCurve as Line)))
                    {
                        OpeningProfilesUtilities.SetStableReference(host.DirectFrameHost, openingOutline, edge);
                    }
                }

                foreach (var edgeArray in face.EdgeLoops.GetInnerEdgeLoops())
                {
                    foreach (Edge edge in edgeArray)
                    {
                        Curve edgeCurve = edge.AsCurve();
                        if (frameProfileCurves.Any(x => x.AreEqualInAnyDirection(edgeCurve as Line)))
                        {
                            OpeningProfilesUtilities.SetStableReference(host.DirectFrameHost, openingOutline, edge);
                        }
                    }
                }
            }
            catch
            {
                // ignored
            }
        }

        /// <summary>
        /// Returns the opening's top trimmer symbol for the frame's current layer width, or null
        /// when the opening or its settings are null; frame itself is dereferenced.
        /// </summary>
        public static FamilySymbol GetFamilySymbolOnFrameSide(FrameOpening fOpening, Document doc, TotalFrame frame)
        {
            return fOpening?.OpeningSettings?.GetTopTrimmerSymbol(doc, frame.GetCurrentLayerWidth());
        }
    }
}
