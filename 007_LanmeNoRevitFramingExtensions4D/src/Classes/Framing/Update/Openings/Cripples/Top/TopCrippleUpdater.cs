/*
 * Creates, updates or deletes the top cripple studs above one wall opening in a Revit frame.
 * CreateUpdateTopCripples asks OpeningUpdater whether top cripples are allowed. If they are,
 * CreateUpdateTopCrippleStuds picks a straight or diagonal placement path from the tool settings.
 * On the straight path, CreateUpdateTopCrippleBySide works out a position for each cripple along
 * the wall, gets an insert line for it from TopCrippleInsertLineProvider, and either drops that
 * position or hands it to CreateUpdateTopCrippleBeam, which creates or moves the Revit beam. Every
 * placed beam is recorded in the overlay manager. The resulting lines are appended to the
 * TopCripplesFroBottomCrippleAlign list that all updaters share through OpeningUpdater.
 */
using Autodesk.Revit.DB;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Studs.Services;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening.Cripple;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.Allign;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Openings;
using LanmeNo.Revit.FramingExtensions4D.Classes.Intersect;
using LanmeNo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.ViewModel;
using LanmeNo.Revit.FramingExtensions4D.Classes.Mark;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using LanmeNo.Revit.FramingExtensions4D.Frame;
using LanmeNo.Geometry;
using LanmeNo.ElementUtils.StorageClasses;
using LanmeNo.Revit.FramingExtensions4D;
using LanmeNo.GeometryAnalyzer.ValueObjects;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Profile;
using System.Collections.Generic;
using System.Linq;
using System;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.Cripples.Top
{
    public partial class TopCrippleUpdater : CrippleUpdaterBase, ITopCrippleUpdater
    {

        /// <summary>
        /// Overlay manager shared through OpeningUpdater.OverlayManagerSingelton. It reports
        /// openings above, approves each cripple before placement and records each placed cripple.
        /// </summary>
        protected readonly OpeningOverlayManager _overlayManagerSingleton;
        /// <summary>
        /// Family type used both when an existing cripple beam gets a new location curve and when a
        /// new beam is created.
        /// </summary>
        private readonly FamilySymbol _topCrippleSymbol;
        /// <summary>
        /// Header of the opening. Its top segment UID becomes each cripple segment's BottomUID, and
        /// HeaderExists decides whether beams may be placed at all.
        /// </summary>
        protected readonly SharedSegmentAndHeader _openingHeader;
        /// <summary>
        /// Manager whose left segment holds the framing beams filled by
        /// CreateUpdateTopCrippleBySide. Its Length is overwritten with the placement length on
        /// every pass.
        /// </summary>
        protected readonly CrippleStudManager _topCrippleStudsManager;

        protected TopCrippleUpdater(OpeningOverlayManager overlayManagerSingleton,
                                           List<VerticalFrameSegment> topCripplesFroBottomCrippleAlign,
                                           List<VerticalFrameSegment> verticalSegmenstForCripples,
                                           FramingHost frameHost,
                                           TotalFrame frame,
                                           FrameOpening fOpening,
                                           IProfileIntersectionProvider intersectManager,
                                           Level frameHostLevel,
                                           FamilySymbol topCrippleSymbol,
                                           SharedSegmentAndHeader openingHeader,
                                           CrippleStudManager topCrippleStudsManager) : base(topCripplesFroBottomCrippleAlign,
                                                                                                    verticalSegmenstForCripples,
                                                                                                    frameHost,
                                                                                                    frame,
                                                                                                    fOpening,
                                                                                                    intersectManager,
                                                                                                    frameHostLevel)

        {
            _overlayManagerSingleton = overlayManagerSingleton;
            _topCrippleSymbol = topCrippleSymbol;
            _openingHeader = openingHeader;
            _topCrippleStudsManager = topCrippleStudsManager;
        }


        /// <summary>
        /// Factory that takes the overlay manager and both segment lists from OpeningUpdater's
        /// static members, so every updater it builds shares them. Callers supply only the data for
        /// one opening.
        /// </summary>
        public static TopCrippleUpdater GetTopCrippleUpdater(FramingHost frameHost,
                                                             TotalFrame frame,
                                                             FrameOpening fOpening,
                                                             IProfileIntersectionProvider intersectManager,
                                                             Level frameHostLevel,
                                                             FamilySymbol topCrippleSymbol,
                                                             SharedSegmentAndHeader openingHeader,
                                                             CrippleStudManager topCrippleStudsManager)
        {

            return new TopCrippleUpdater(OpeningUpdater.OverlayManagerSingelton,
                                                                                                OpeningUpdater._topCripplesFroBottomCrippleAllign,
                                                                                                OpeningUpdater._verticalSegmenstForCripples,
                                                                                               frameHost,
                                                                                               frame,
                                                                                               fOpening,
                                                                                               intersectManager,
                                                                                               frameHostLevel,
                                                                                               topCrippleSymbol,
                                                                                               openingHeader,
                                                                                               topCrippleStudsManager);
        }

        /*Создание верхних криплов*/
        public void CreateUpdateTopCripples(bool headerFrameExists)
        {
          
                // When top cripples are not allowed for this opening and header state, the
                // opening's existing top cripple studs are deleted instead.
                if (OpeningUpdater.IsTopCripplesAllowed(_fOpening, headerFrameExists))
                {
                    CreateUpdateTopCrippleStuds();
                }
                else
                {
                    FrameDeleter.Delete(_fOpening.TopCrippleStudsManager, _doc);
                }
           

        }

        /*СОЗДАТЬ/ОБНОВИТЬ ВЕРХНИЕ КРИПЛЫ*/
        private void CreateUpdateTopCrippleStuds()
        {
            // Any exception stops the update without being reported. Beams already processed keep
            // their new state.
            try
            {
                if (_fOpening?.TopCrippleStudsManager != null)
                {

                    var topCrippleSegment = _fOpening.TopCrippleStudsManager;

                    // Diagonal placement is switched off on the manager whenever another opening
                    // lies above this one. The change is stored, so it also holds for later
                    // updates.
                    if (_overlayManagerSingleton.IsAnyOpeningAbove(_fOpening))
                    {
                        topCrippleSegment.DiagonalPlacingCripple = false;
                    }

                    // The first left segment is read before the others are cleared; only that
                    // segment's beams are placed below.
                    var segment = topCrippleSegment.GetLeftSegment();
                    topCrippleSegment.ClearNonFirstLeftSegments(_doc);
                    // All cripple positions are measured along this wall start-to-end direction.
                    var pushVector = _frame.CommonWallFrameInfo.StartToEndDirection.GetXYZ();

                    // Total span is the opening's top width plus the left and right initial
                    // offsets (see GetTopCrippleLength).
                    double crippleLength = GetTopCrippleLength(_doc, _frame, _fOpening);

                    CripplePlacementData placementData = topCrippleSegment.GetCripplePlacementData(crippleLength, _frame, _doc, _fOpening);

                    // With AutoAllignCripplesWithStuds on, straight cripples are aligned with the
                    // shared vertical segments, and diagonal ones use a count of 1 with zero
                    // diagonal values. Otherwise straight cripples use free alignment or a
                    // centered spacing, and diagonal ones take their values from
                    // CalculateTopDiagonalData.
                    if (_frame.CommonWallFrameInfo.ToolsSettings.AutoAllignCripplesWithStuds.Value)
                    {
                        if (!topCrippleSegment.DiagonalPlacingCripple)
                        {
                            var placingSegments = CreateUpdateTopCrippleBySide(placementData, pushVector, _verticalSegmenstForCripples, true, _fOpening.OpeningInfo.OpeningUID, _fOpening.GetTopOffset(true));
                            TopCripplesFroBottomCrippleAlign.AddRange(placingSegments);
                        }
                        else
                        {
                            var placingSegments = CreateUpdateTopCrippleBySideDiagonal(1, segment, pushVector, 0, 0, _verticalSegmenstForCripples, true, crippleLength, _fOpening.OpeningInfo.OpeningUID, _fOpening.GetOffsetInfoWithRecalculations());
                            TopCripplesFroBottomCrippleAlign.AddRange(placingSegments);
                        }
                    }
                    else if (!topCrippleSegment.DiagonalPlacingCripple)
                    {
                        if (_frame.CommonWallFrameInfo.ToolsSettings.AutoAllignCriplesWithNearestLeftStud)
                        {
                            var allinger = new OpeningCripplesFreeAlligner(_frame, _doc);
                            allinger.Allign(topCrippleSegment, _fOpening);
                            // Placement data is built again after the aligner has worked on the
                            // segment, so that count and spacing reflect the alignment.
                            placementData = topCrippleSegment.GetCripplePlacementData(crippleLength, _frame, _doc, _fOpening);
                        }
                        else if (topCrippleSegment.SpacingType == CrippleSpacingType.OffsetFromStart)
                        {
                            // When neither alignment option applies, OffsetFromStart spacing is
                            // turned into Centered. This is stored on the manager.
                            topCrippleSegment.SpacingType = CrippleSpacingType.Centered;
                        }

                        var placingSegments = CreateUpdateTopCrippleBySide(placementData, pushVector, null, false, _fOpening.OpeningInfo.OpeningUID, _fOpening.GetTopOffset(true));
                        TopCripplesFroBottomCrippleAlign.AddRange(placingSegments);
                    }
                    else
                    {
                        // nmr is the cripple count for diagonal placement. The lintel and stud
                        // values come back through out parameters and are passed on in swapped
                        // argument order.
                        var nmr = topCrippleSegment.CalculateTopDiagonalData(crippleLength, out double topDiagonalLintel, out double topDiagonalStud);
                        var placingSegments = CreateUpdateTopCrippleBySideDiagonal(nmr, segment, pushVector, topDiagonalStud, topDiagonalLintel, null, false, crippleLength, _fOpening.OpeningInfo.OpeningUID, _fOpening.GetOffsetInfoWithRecalculations());
                        TopCripplesFroBottomCrippleAlign.AddRange(placingSegments);
                    }

                   

                }
            }
            catch { }
        }


     
        /// <summary>
        /// Places one cripple per needed position and returns one VerticalFrameSegment per
        /// processed position, including dropped positions. The result is empty when the segment
        /// has no profile curve or holds a locked beam. If an exception occurs, the entries
        /// collected so far are returned.
        /// </summary>
        public virtual List<VerticalFrameSegment> CreateUpdateTopCrippleBySide(CripplePlacementData placementData,
                  XYZ pushVector,
                  List<VerticalFrameSegment> verticalSegments,
                  bool useVerticalSegments,
                  string openingUid,
                  double topOffset)
        {
            List<VerticalFrameSegment> placingSegments = new List<VerticalFrameSegment>();
            try
            {
                var segment = _topCrippleStudsManager.GetLeftSegment();
                if (segment?.ProfileCurve != null)
                {
                    _topCrippleStudsManager.Length = placementData.Length;
                    // Any locked beam stops the whole segment, although Length has already been
                    // updated.
                    if (segment.ProfileCurve.IsAnyBeamLocked(_doc)) return placingSegments;

                    double _acientOffset;
                    // o_1 is the left initial offset from the opening edge. _acientOffset is
                    // returned alongside it and narrows the allowed window at both ends.
                    double o_1 = TopCrippleSegmentsCalculator.GetTopCrippleInitialOffset(_fOpening, _frame, _doc,  FrameSide.Left,out  _acientOffset);

                    #region FRENICH VERTICAL BEAMS PROCESSING
                    var verticalCripplesForAllign = new List<XYZ>();
                    if (useVerticalSegments)
                    {
                        // The start offset is reset and the count becomes the number of vertical
                        // segments whose unbounded lines cross a test line. That line starts at
                        // the segment end moved back by o_1 and runs Length along pushVector. For
                        // example, three crossing studs give NeededCount 3, with cripples exactly
                        // at those crossings.
                        if (!placementData.IsUseFixedNumberAndZero())
                        {
                            placementData.StartOffset = 0;
                            var startPoint = segment.ProfileCurve.GetEndPoint() + pushVector.Negate() * o_1;
                            var lineForIntersection = LineUtils.NewLineBound(startPoint, startPoint + pushVector * placementData.Length);

                            foreach (var x in verticalSegments)
                            {
                                var int1 = x.ProfileCurve.GetLine().MakeLineUnbound().GetCurvesIntersectionPoint(lineForIntersection);
                                if (int1 != null)
                                    verticalCripplesForAllign.Add(int1);
                            }
                            placementData.NeededCount = verticalCripplesForAllign.Count;
                        }
                    }
                    #endregion


                    /*ADD OR REMOVE BEAMS (IF NECESSARY) BEFORE DEAL WITH SPACING BETWEEN THEM*/
                    AddRemoveCrippleFramingBeams(placementData.NeededCount, _fOpening, segment, _doc);

                    /*CALCULATE VECTORS BETWEEN BEAM RECTANGLE EDGES*/
                    var start = segment.ProfileCurve.GetStartPoint();
                    var end = segment.ProfileCurve.GetEndPoint();
                    // Offset from the segment end is StartOffset minus o_1, and each later cripple
                    // adds Spacing. For example, StartOffset 0.5, o_1 0.2 and Spacing 1.3 give
                    // 0.3, 1.6 and 2.9.
                    var minVector_Start_0 = pushVector * placementData.StartOffset + pushVector.Negate() * o_1; //(для отступа слева на вертикальный отступ от проема)


                    // The allowed window starts o_1 before the segment start and runs Length along
                    // pushVector, narrowed by _acientOffset at each end. Positions outside it are
                    // dropped by the dot-product test below.
                    var minVector_0 = start.Add(pushVector.Negate() * o_1) + pushVector * _acientOffset; //(для пересечения линии между сегментом и линиями конца и начала)
                    var maxVector_0 = start.Add(pushVector.Negate() * o_1) + pushVector * placementData.Length - pushVector * _acientOffset;

                    // index advances in step with i and selects the matching framing beam.
                    int index = 0;
                    //PlaceCripples
                    var lineProvider = GetLineProvider(openingUid,topOffset);
                    // The loop runs once per needed position. i and index stay equal throughout.
                    for (int i = 0; i < placementData.NeededCount; i++)
                    {
                        var framingBeam = segment.ProfileCurve.FramingBeamsMngr.FramingBeams[index];
                        framingBeam.RemoveSetting("SideCutOutCripple");
                        if (i != 0)
                        {
                            minVector_Start_0 = minVector_Start_0 + pushVector * placementData.Spacing;
                        }
                        var endLocation_0 = end.Add(minVector_Start_0);

                        if (useVerticalSegments)
                        {
                            endLocation_0 = verticalCripplesForAllign[i];
                        }
                        // The same segment is shared by all cripples, so its UIDs are reset on
                        // each pass and end up holding the last cripple's values. TopUID is
                        // replaced only when the provider reports one.
                        segment.TopUID = "";
                        segment.BottomUID = _openingHeader.Header.TopSegment.UID;


                        // The provider may move endLocation_0 through ref. It returns the insert
                        // line, the top UID, any custom top intersection and both flange sizes.
                        var data = lineProvider.GetTopCrippleInsertLineData(ref endLocation_0);


                        if (data.TopUID != null) segment.TopUID = data.TopUID;

                        var insertLine = data.InsertLine;
                        framingBeam.JoinstoOnEnd = data.TopIntersectCustom;

                        // A negative dot product means the position lies before the window start,
                        // and a positive one means it lies past the window end.
                        bool removeBeam = pushVector.DotProduct(VectorUtils.GetVector(minVector_0, endLocation_0)) < 0 ||
                                          pushVector.DotProduct(VectorUtils.GetVector(maxVector_0, endLocation_0)) > 0;

                        // Clear length is the line length minus half of each flange. For example,
                        // a line of 1.0 with flanges of 0.2 and 0.2 gives 0.8. If that is below
                        // the minimal distance for TopCrippleStud, the cripple is dropped.
                        if (insertLine.GetLength() - data.TopFlange / 2d - data.BottomFlange / 2d < _frame.CommonWallFrameInfo.ToolsSettings.GetMinimalDistanceWithDeleteSetting(StudType.TopCrippleStud))
                            removeBeam = true;

                        // Hitting another opening's element also drops the cripple, unless the
                        // global setting allows such cripples.
                        removeBeam = removeBeam || (data.TopIntersectCustom != null && GLOBAL_SETTINGS.ADD_TOP_OPENING_CRIPLES_IF_INTERSECTING_OTHER_OPENING == false);

                        if (removeBeam)
                        {
                            // Dropped positions still add their insert line to the result, so the
                            // list keeps one entry per position.
                            framingBeam.RemoveAll(_doc);
                            placingSegments.Add(new VerticalFrameSegment(insertLine, 0, FrameSide.Undefined));
                            index++;
                            continue;
                        }

                        var beam = CreateUpdateTopCrippleBeam(segment, index, ref insertLine, openingUid);

                        // Registering the beam with the segment's TMP_TAG lets later CanAddElement
                        // checks see it.
                        if (beam != null) _overlayManagerSingleton.Add(beam, StudType.TopCrippleStud, openingUid,segment.TMP_TAG);

                        placingSegments.Add(new VerticalFrameSegment(insertLine, 0, FrameSide.Undefined));

                        index++;
                    }


                }
            }
            catch { }
            return placingSegments;
        }
    

        /// <summary>
        /// Moves or creates the beam at the given index of the segment and returns it. It returns
        /// null when the beam is removed. insertLine comes back moved if the stud has move
        /// settings.
        /// </summary>
        public Element CreateUpdateTopCrippleBeam(VerticalFrameSegment segment, int index, ref Line insertLine, string openingUid, Action<FamilyInstance, FramingBeam> customRotate = null)
        {
            var framingBeam = segment.ProfileCurve.FramingBeamsMngr.FramingBeams[index];
            var insertVector = insertLine.GetVectorOfCurve();
            var beam = framingBeam.GetBeam(_doc);

            // If querying the header throws, the header is treated as existing.
            bool headerExists = true;

            try
            {
                headerExists = _openingHeader.Header.HeaderExists(_doc);
            }
            catch
            { }


            // A locked beam, or a stud removed by its delete setting, is left alone and returned
            // as it is.
            if (!beam.IsBeamLocked() && !DeleteStudService.DeleteStudIfHasDeleteSetting(framingBeam, _doc, segment.ProfileCurve))
            {
                // Move settings apply before the checks. Through ref, the caller receives the
                // moved line.
                insertLine = MoveStudService.MoveStudLineIfHasSettings(insertLine, framingBeam, _frame.CommonWallFrameInfo.FrameV.LeftToRight);
                // Only lines pointing bottom-to-top, with an existing header and overlay manager
                // approval, are placed. Otherwise the framing beam is cleared and null is
                // returned.
                if (insertVector.IsAlmostEqualTo(_frame.CommonWallFrameInfo.FrameV.BottomToTop) && headerExists &&
                    _overlayManagerSingleton.CanAddElement(insertLine, _topCrippleSymbol, null, StudType.TopCrippleStud, openingUid, _frame.Get180()))
                {
                    // The DissallowJoins setting is passed as the flipLoadbeam argument to both
                    // placement calls.
                    var flipLoadbeam = _frame.CommonWallFrameInfo.ToolsSettings.DissallowJoins.Value;

                    if (!beam.IsBeamLocked())
                    {
                        // An existing beam only gets a new location. A new beam replaces the entry
                        // at index with a FramingBeam built from the old one.
                        if (beam != null)
                            UtilsWallPlus.AssignLocationCurve(beam, insertLine, _topCrippleSymbol, segment.ProfileCurve.FramingBeamsMngr, flipLoadbeam);
                        else
                        {
                            beam = BeamCreator.CreateBeam(_frame.GetCreateBeamData(), _frameHost.UniqueId, _doc, _topCrippleSymbol, _frameHostLevel, insertLine, flipLoadbeam, false,openingUid);
                            segment.ProfileCurve.FramingBeamsMngr.FramingBeams[index] = new FramingBeam(beam, framingBeam, "");
                        }

                        if (beam != null)
                        {
                            beam.SetCenterAndOtherCommonParameters(_frame.GetCreateBeamData(),false);
                            // customRotate lets a caller replace the default rotation, which uses
                            // the manager's Rotate180First.
                            if (customRotate == null)
                            {
                                CommonTypeInfoBase.RotateBeamRevit(_frame.GetCreateBeamData(), beam as FamilyInstance, _frame.CommonWallFrameInfo.StartToEndDirection.GetXYZ(), _topCrippleStudsManager.Rotate180First, framingBeam);
                            }
                            else customRotate(beam as FamilyInstance, framingBeam);

                            //SET ALWAYS RESET OTHERWISE THERE WILL BE ERRORORS (CEILING)
                            BeamCreator.SetRoofSlope(beam, segment, _frame, ExtendEndsData.GetDefault(), true,true);

                            // Top slope and flange follow the header and are applied after the
                            // roof slope reset.
                            OpeningUpdater.SetTopSlopeAndFlangeForTopOpening(_openingHeader, beam, framingBeam, _frame, true);
                        }



                    }


                }
                else
                {
                    framingBeam.RemoveAll(_doc);
                    beam = null;
                }
            }
            return beam;
        }


        public  TopCrippleInsertLineProvider GetLineProvider(string openingUid,double topOffset)
        {

            // A new provider is created on each call and carries this opening's UID and top
            // offset.
            return  new TopCrippleInsertLineProvider(_frame, _doc, _openingHeader, _overlayManagerSingleton, _intersectManager, openingUid, _fOpening,topOffset);
        }





        /*ПРИБАВИТЬ К ДЛИНЕ СЕГМЕНТА СМЕЩЕНИЕ ОТ КРАЕВ*/
        public static double GetTopCrippleLength(Document doc, TotalFrame frame, FrameOpening fOpening)
        {
            // The opening's top line is taken in frame vectors and its length is projected onto
            // the LeftToRight direction.
            Line line = fOpening.OpeningInfo.GetTopLine(frame.CommonWallFrameInfo.FrameV);

            double topL = PointUtils.ConvertDistanceInSrcVectorToDistanceInDestVectorDestIsSmaller(line.ApproximateLength, line.Direction, frame.CommonWallFrameInfo.FrameV.LeftToRight);
         

             // Both calls share one discarded out variable; only the returned offsets are used.
             double o_1 = TopCrippleSegmentsCalculator.GetTopCrippleInitialOffset(fOpening, frame, doc, FrameSide.Left, out double o2);
             double o_2 = TopCrippleSegmentsCalculator.GetTopCrippleInitialOffset(fOpening, frame, doc, FrameSide.Right, out o2);


            // For example, a top width of 3.0 with offsets of 0.1 and 0.15 gives 3.25.
            double length = topL + o_1 + o_2;
            return length;
        }

     
     

        /// <summary>
        /// Finds where a cripple's start point meets the framing above or below it, and stores the
        /// join on framingBeam. It returns the possibly moved point and whether the header frame
        /// reported an intersecting framing.
        /// </summary>
        public static InersectionResult GetStartIntersectionWithHeaderFrameIfNeeded(Document doc,
                                                                                    FrameOpening fOpening,
                                                                                    XYZ start,
                                                                                    FrameVectorBase fv,
                                                                                    FramingBeam framingBeam,
                                                                                    SharedSegmentAndHeader header,
                                                                                    string openingUid,
                                                                                    TotalFrame frame)
        {
            // The flag stays false unless the header frame returns data that parses as a bool.
            bool intersectFramingExists = false;
            // The header frame is consulted only for the L0Y0X0Y1Z header type or when the
            // opening's top is not valid.
            if (fOpening != null && (header.Header.HeaderType == OpeningHeaderType.L0Y0X0Y1Z || !fOpening.OpeningInfo.IsTopValid))
            {
                if (fOpening.HeaderFrame != null)
                {
                    var jontosOnStart_0 = fOpening.HeaderFrame.GetIntersection(fOpening, fv, doc, start, true,frame);

                    if (jontosOnStart_0 != null)
                    {
                        // The start snaps to the header frame intersection, and the second stage
                        // continues from this moved point.
                        start = jontosOnStart_0.Point;
                        framingBeam.JoinstoOnStart = jontosOnStart_0;

                        if (jontosOnStart_0.AdditionalData != null)
                        {
                            var isintersected = jontosOnStart_0.AdditionalData.ToString();
                            if (bool.TryParse(isintersected, out bool result))
                                intersectFramingExists = result;
                        }

                    }
                }
            }


            // The second stage runs for a sloped single-line header, or when the header's top
            // segment is not parallel to LeftToRight.
            if ((fOpening != null && fOpening.OpeningInfo.IsHeaderSlopedAndSingleLine(fv)) || !VectorUtils.IsVectorsEqualAnySide(fv.LeftToRight, header.Header.TopSegment.ProfileCurve.GetVector()))
            {
                // Casts downward, opposite to BottomToTop, through the shared overlay intersector
                // to find the first element below.
                var jontosOnStart_1 = OpeningUpdater.OverlayManagerSingelton.Intersector.IntersectWithElement(start, fv.BottomToTop.Negate(), fv.Normal, openingUid, StudType.TopCrippleStud, false, false, false, true, true, false);
                if (jontosOnStart_1 != null)
                {
                    start = jontosOnStart_1.Point;
                    framingBeam.JoinstoOnStart = jontosOnStart_1;
                }
                else if (!header.Header.GetAllBeams(doc).Any() && fOpening != null)
                {
                    var topCurveHeader = fOpening.OpeningInfo.GetTopCurveWithBothOpeningOffsets(fv, fOpening, true, true, true);
                    var line = LineUtils.NewLineUnbound(start, fv.BottomToTop.Negate());
                    var intersect_2 = topCurveHeader.GetCurvesIntersectionPoint(line);
                    if (intersect_2 != null)
                    {
                        start = intersect_2;
                        framingBeam.JoinstoOnStart = null;
                    }
                }
            }

            // start is unchanged when no stage finds an intersection.
            return new InersectionResult(start, intersectFramingExists);
        }

    }
}
