/*
 * Sets start and end joint data on the framing members around one wall opening. SetStartEndData
 * runs three passes in order. First, header, top-support, section and sill beams get an end target
 * picked from the king and trimmer managers and take type parameters from it. Next, trimmers go to
 * TrimmerStartEndDataSetter. Last, kings, trimmers, cripples and header and sill segments take
 * data and slopes from joins recorded on their framing beams. The target choice depends on
 * trimmers, kings per side and the connect-to-internal-king setting, and an optional delegate may
 * replace it. Frame, tool settings and vectors are fixed at construction.
 */
using System;
using System.Linq;
using System.Collections.Generic;

using Autodesk.Revit.DB;

using LanmeNo.CompoundStructureExtensions;
using LanmeNo.GeometryAnalyzer;
using LanmeNo.GeometryAnalyzer.ValueObjects;
using LanmeNo.ElementUtils;

using LanmeNo.Revit.FramingExtensions4D.Frame;
using LanmeNo.Revit.FramingExtensions4D.Classes.Mark;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.SideCutOutOpening;

using static LanmeNo.Revit.FramingExtensions4D.Frame.FrameSide;
using Autodesk.Revit.UI.Selection;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using LanmeNo.Revit.UnitUtilities;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening.Header;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Profile;
using LanmeNo.Revit.FramingExtensions4D.Classes.Profile;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel;
using System.Linq.Expressions;
using CsvHelper;


namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.Joins
{
    /// <summary>
    /// Built once per frame and reused for each of its openings; all fields are readonly and hold
    /// nothing per opening, so calls for different openings do not affect each other.
    /// </summary>
    public class StartEndDataSetter
    {
        /// <summary>
        /// Source of the tool settings and frame vectors below, and passed on to the shared header
        /// and sill objects and to the slope setters.
        /// </summary>
        private readonly TotalFrame _frame;
        /// <summary>
        /// Read by GLOBAL_SETTINGS.IsConnectHeadersToInternalKing for each stud type when choosing
        /// where horizontal beams join.
        /// </summary>
        private readonly ToolSettings _toolSettings;
        /// <summary>
        /// Frame vectors used by the top and bottom slope setters; the frame normal for trimmers is
        /// read from the same FrameV.
        /// </summary>
        private readonly FrameVectorBase _frameVectors;
        /// <summary>
        /// Optional hook run after the join targets of a horizontal beam are chosen and before they
        /// are written; it gets both targets by ref, so it can replace either one. Null means the
        /// chosen targets are used unchanged.
        /// </summary>
        private readonly AdditionalActionForHeaderSillBeamsByRef _additionalActionForHeaderSillBeams;

        /// <summary>
        /// Reads CommonWallFrameInfo from the frame at once, so frame and its CommonWallFrameInfo
        /// must be non-null or construction throws.
        /// </summary>
        public StartEndDataSetter(
            TotalFrame frame
          , AdditionalActionForHeaderSillBeamsByRef additionalActionForHeaderSillBeams = null)
        {
            _frame = frame;
            _toolSettings = _frame.CommonWallFrameInfo.ToolsSettings;
            _frameVectors = _frame.CommonWallFrameInfo.FrameV;
        
            _additionalActionForHeaderSillBeams = additionalActionForHeaderSillBeams;
        }


        //*****Main SetStartEndData Started*************
        public void SetStartEndData(
            FrameOpening fOpening, Document doc)
        {
            // Runs horizontal members first, then trimmers, then members that take data from
            // recorded joins. A null fOpening throws on the first call and the catch ends the run
            // with nothing set; the called methods catch their own errors, so otherwise each step
            // still runs.
            try
            {
                // Marks header and top-support beams as on top of the opening; the flag reaches
                // PassThroughGetFirstIntersectingElement, and plain sill beams pass false instead.
                var passedElmntsAreOnTopOfOpening = true;

                // Plain header beams get both ends, since setStartData and setEndData default to
                // true.
                SetStartEndDataForHorizontalOpeningElements(fOpening.GetHeaderBeams(doc, false), fOpening, doc
                    , passedElmntsAreOnTopOfOpening, StudType.HeaderStud, _toolSettings);

                // TopSupportHeaderStud makes the internal-king setting and the pass-through lookup
                // use the top-support type instead of the header type.
                SetStartEndDataForHorizontalOpeningElements(fOpening.GetTopSupportHeaderBeams(doc, false), fOpening, doc
                    , passedElmntsAreOnTopOfOpening, StudType.TopSupportHeaderStud, _toolSettings);

             

                // In a header frame with several sections only the leftmost beams of a section
                // take start data and only the rightmost take end data; beams between them are not
                // touched in this pass.
                if (fOpening.HeaderFrame != null)
                {
                    foreach (var headerFrame in fOpening.HeaderFrame.GetSingleHeaderFrames())
                    {
                        //ENG: Set start data of the most Left beams of each header section
                        SetStartEndDataForHorizontalOpeningElements(headerFrame.GetMostLeftBeams(doc), fOpening, doc
                            , passedElmntsAreOnTopOfOpening, StudType.HeaderStud, _toolSettings, true, false);

                        //ENG: Set end data of the most Right beams of each header section
                        SetStartEndDataForHorizontalOpeningElements(headerFrame.GetMostRightBeams(doc), fOpening, doc
                            , passedElmntsAreOnTopOfOpening, StudType.HeaderStud, _toolSettings, false, true);
                    }
                }

                //Sill frame supports multiple sections

                if (fOpening.SillFrame != null)
                {
                    // Sill sections follow the same leftmost-start, rightmost-end rule, with the
                    // SillStud type.
                    foreach (var headerFrame in fOpening.SillFrame.GetSingleHeaderFrames())
                    {
                        //ENG: Set start data of the most Left beams of each sill section
                        SetStartEndDataForHorizontalOpeningElements(headerFrame.GetMostLeftBeams(doc), fOpening, doc
                           , false, StudType.SillStud, _toolSettings, true, false);

                        //ENG: Set end data of the most Right beams of each sill section
                        SetStartEndDataForHorizontalOpeningElements(headerFrame.GetMostRightBeams(doc), fOpening, doc
                            , false, StudType.SillStud, _toolSettings, false, true);
                    }

                }

                // Plain sill beams pass false as the on-top flag, unlike every header call above.
                SetStartEndDataForHorizontalOpeningElements(fOpening.GetSillBeams(doc, false), fOpening, doc
                   , false, StudType.SillStud, _toolSettings);

                //End header and sill

                SetForTrimmers(fOpening, doc);

                //______Setting part for joins_____

                SetFromJoins(fOpening, doc);
            }
            catch { }
        }
        //*****Main SetStartEndData Ended***************

        public void SetForTrimmers(FrameOpening fOpening, Document doc)
        {
            // Builds new SharedSegmentAndHeader and SharedSegmentAndSill objects on each call and
            // passes the frame normal from the same FrameV cached in _frameVectors.
            try
            {
                SetForTrimmers(fOpening.TrimmerStudsManager
                                       , new SharedSegmentAndHeader(fOpening, doc, _frame)
                    , new SharedSegmentAndSill(fOpening, doc, _frame)
                    , doc, _frame.CommonWallFrameInfo.FrameV.Normal);
            }
            catch { }
        }

        /// <summary>
        /// For each beam in beams, picks the element it joins at its start and end, lets the
        /// optional hook change them, then writes the data and copies type parameters. setStartData
        /// and setEndData limit which ends are looked up and written, so a section's leftmost beams
        /// can take only start data. An empty list does nothing.
        /// </summary>
        private void SetStartEndDataForHorizontalOpeningElements(List<FamilyInstance> beams
            , FrameOpening fOpening, Document doc, bool passedElementsAreOnTopOfOpening
            , StudType headerStudType, ToolSettings toolSettings
            , bool setStartData = true, bool setEndData = true)
        {
            try
            {
        
                // The same manager serves every beam of the list, so it is read once.
                KingStudManager kingManager = fOpening.KingStudsManager;

                foreach (FamilyInstance headerBeam in beams)
                {
                    // Both targets start as null for each beam and stay null where no rule fills
                    // them, for example when the opening has no trimmers and no king on that side;
                    // a null target still reaches BeamCreator and is skipped for parameter
                    // copying.
                    FamilyInstance joinsToBeamOnStart = null;
                    FamilyInstance joinsToBeamOnEnd = null;

                    // With trimmers the internal-king setting decides between kings and trimmers;
                    // without trimmers only king beams are candidates.
                    if (fOpening.HasTrimmers())
                    {
                        if (setStartData)
                        {
                            // Setting off: the last beam of the left king segment is used when
                            // left kings exist, otherwise the last left trimmer beam.
                            if (!GLOBAL_SETTINGS.IsConnectHeadersToInternalKing(toolSettings
                                , headerStudType))
                            {
                  
                                if (fOpening.HasKingBeams(Left))
                                {
                                    // LastOrDefault gives null for an empty segment, which leaves
                                    // the start without a target.
                                    joinsToBeamOnStart = kingManager.GetLeftSegment().GetAllBeams(doc).LastOrDefault();
                                }
                                else
                                {
                                    //Trimmer connects from inside to header part beams, so we need beams from Trimmer aheads==0 but since trimmer only have 1 segment, we use its LastOrDefault which is actually FirstOrderDeafault
                                    joinsToBeamOnStart
                                        = fOpening.TrimmerStudsManager.GetLeftBeams(doc).LastOrDefault();
                                }
                            }
                            else
                            {
                                // Setting on: the trimmer manager looks for the first intersecting
                                // element and writes it through the out parameter. When it returns
                                // false, that written element stays as the start target; when
                                // true, it is replaced below.
                                var passThroughRes = fOpening.TrimmerStudsManager
                                    .PassThroughGetFirstIntersectingElement(doc, out joinsToBeamOnStart
                                    , passedElementsAreOnTopOfOpening, headerStudType, FrameSide.Left);

                                if (passThroughRes)
                                {
                                    // True when the opening is extended but this stud type is
                                    // disabled for extension on the left; then the left trimmer is
                                    // used even if left kings exist.
                                    bool thisHeaderBeamIsOpenedFromLeft
                                        = HeaderStartEndDataSetter
                                        .OpeningIsExtendedButThisElementIsDisabledForExtension(
                                            fOpening, Left, headerStudType);

                                    //This is opened from this is left then get element from outside generally it should be first
                                    if (fOpening.HasKingBeams(Left) && thisHeaderBeamIsOpenedFromLeft == false)
                                    {
                                        // Here the first beam of the left king segment is taken,
                                        // not the last as when the setting is off.
                                        joinsToBeamOnStart = kingManager.GetLeftSegment().GetAllBeams(doc).FirstOrDefault();
                                    }
                                    else
                                    {
                                        joinsToBeamOnStart
                                            = fOpening.TrimmerStudsManager.GetLeftBeams(doc).LastOrDefault();
                                    }
                                }
                            }
                        }

                        // Mirror of the start rules for the right side, using the right king
                        // segment and right trimmer beams.
                        if (setEndData)
                        {
                            if (!GLOBAL_SETTINGS.IsConnectHeadersToInternalKing(toolSettings
                                , headerStudType))
                            {
                       
                                if (fOpening.HasKingBeams(Right))
                                {
                                    joinsToBeamOnEnd = kingManager.GetRightSegment().GetAllBeams(doc).LastOrDefault();
                                }
                                else
                                {
                                    //Trimmer connects from inside to header part beams, so we need beams from Trimmer aheads==0 but since trimmer only have 1 segment, we use its LastOrDefault which is actually FirstOrderDeafault
                                    joinsToBeamOnEnd
                                        = fOpening.TrimmerStudsManager.GetRightBeams(doc).LastOrDefault();
                                }
                            }
                            else
                            {
                                // As on the left, a false result keeps whatever element the call
                                // wrote into joinsToBeamOnEnd.
                                var passThroughRes = fOpening.TrimmerStudsManager
                                  .PassThroughGetFirstIntersectingElement(doc, out joinsToBeamOnEnd
                                  , passedElementsAreOnTopOfOpening, headerStudType, FrameSide.Right);

                                if (passThroughRes)
                                {
                                    bool thisHeaderBeamIsOpenedFromRight
                                        = HeaderStartEndDataSetter
                                            .OpeningIsExtendedButThisElementIsDisabledForExtension(
                                                fOpening, Right, headerStudType);

                                    if (fOpening.HasKingBeams(Right) && thisHeaderBeamIsOpenedFromRight == false)
                                    {
                                        joinsToBeamOnEnd = kingManager.GetRightSegment().GetAllBeams(doc).FirstOrDefault();
                                    }
                                    else
                                    {
                                        joinsToBeamOnEnd
                                            = fOpening.TrimmerStudsManager.GetRightBeams(doc).LastOrDefault();
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        // No trimmers: the setting picks the first beam of the king segment when
                        // on and the last when off; a side without kings stays null.
                        if (fOpening.HasKingBeams(FrameSide.Left))
                        {
                            if (GLOBAL_SETTINGS.IsConnectHeadersToInternalKing(toolSettings
                                , headerStudType))
                            {
                                joinsToBeamOnStart = kingManager.GetLeftSegment().GetAllBeams(doc).FirstOrDefault();
                            }
                            else
                            {
                                joinsToBeamOnStart = kingManager.GetLeftSegment().GetAllBeams(doc).LastOrDefault();
                            }
                        }

                        if (fOpening.HasKingBeams(FrameSide.Right))
                        {
                            if (GLOBAL_SETTINGS.IsConnectHeadersToInternalKing(toolSettings, headerStudType))
                            {
                                joinsToBeamOnEnd = kingManager.GetRightSegment().GetAllBeams(doc).FirstOrDefault();
                            }
                            else
                            {
                                joinsToBeamOnEnd = kingManager.GetRightSegment().GetAllBeams(doc).LastOrDefault();
                            }
                        }
                    }

                    // The hook sees the opening, the list of beams, the stud type and the end
                    // flags, and may reassign either target before it is written.
                    _additionalActionForHeaderSillBeams?.Invoke(fOpening, beams, headerStudType
                        , setStartData, setEndData, ref joinsToBeamOnStart, ref joinsToBeamOnEnd);

                    SetStartEndData(setStartData, setEndData, headerBeam, joinsToBeamOnStart, joinsToBeamOnEnd);
                }
            }
            catch { }
        }

        /// <summary>
        /// Writes start data from joinsToBeamOnStart and end data from joinsToBeamOnEnd, each only
        /// when its flag is set, then copies type parameters from one target.
        /// </summary>
        private static void SetStartEndData(bool setStartData, bool setEndData
            , FamilyInstance headerBeam, FamilyInstance joinsToBeamOnStart
            , FamilyInstance joinsToBeamOnEnd)
        {
            if (setStartData)
            {
                //Here setStartEndTilt=false is sent, because when carrying out outer layer or OSB framing
                // initial value is set, so here in revit2023 in Wall4D beams were copying from main sheathing beams because query was Obstructions_SheathingBeams_OSBAndUnderbracingBeamsList
                // but now even leaving king ones.
                //however to make it work for middle wasted beam and not to just copy value for min/max but to copy for all type of joints, setStartEndTilt=false was sent.
                BeamCreator.SetStartData(headerBeam, joinsToBeamOnStart
                    , true, true, false, false, false, true);
            }

            if (setEndData)
            {
                BeamCreator.SetEndData(headerBeam, joinsToBeamOnEnd, true, true, false, false, false);
            }

            // The start target wins and the end target is used only when the start is null.
            // Example: a beam with a left king and a right trimmer copies from the king, while one
            // with only a right king copies from that king.
            if (joinsToBeamOnStart != null)
            {
                CopyParameters(headerBeam, joinsToBeamOnStart);
            }
            else if (joinsToBeamOnEnd != null)
            {
                CopyParameters(headerBeam, joinsToBeamOnEnd);
            }
        }

        /// <summary>
        /// Calls CopyParameterValues with beam and the parameter list, first on the joined
        /// element's type and, when copyAndInstanceParameters is true, on the joined element
        /// itself. Errors are caught, so a failed copy ends quietly and the caller carries on.
        /// </summary>
        public static void CopyParameters(FamilyInstance beam, FamilyInstance joinsToToBeamOnStartOrEnd, bool copyAndInstanceParameters = false)
        {
            try
            {
                // A null source makes the call a no-op.
                if (joinsToToBeamOnStartOrEnd != null)
                {
              
                    // The list of name pairs is built from beam, the member being updated, not
                    // from the source.
                    List<Tuple<string, string>> parametersToCopy = FramingParameterUtils.GetParametersToCopy(beam);

                    joinsToToBeamOnStartOrEnd.Symbol.CopyParameterValues(beam, parametersToCopy);
              

                    if (copyAndInstanceParameters)
                    {
                        joinsToToBeamOnStartOrEnd.CopyParameterValues(beam, parametersToCopy);
                    }

                    
                }
            }
            catch { }
        }

        //ENGL: So to set start end data for Triimers actually if there no king at all then its a ok thing to connect to opening, but if Only left or right king than like here
        private static void SetForTrimmers(MainTrimmerStudManager trimmerManager
            , SharedSegmentAndHeader openingHeader, SharedSegmentAndSill openingSill, Document doc,
            XYZ normal)
        {
            // A null trimmer manager skips the step; all trimmer work is done by
            // TrimmerStartEndDataSetter.
            try
            {
                if (trimmerManager != null)
                {
                    TrimmerStartEndDataSetter.SetForTrimmerManager(trimmerManager, openingHeader, openingSill, doc, normal);
                }
            }
            catch { }
        }


        /// <summary>
        /// This sets trimmer Start and End data to use in quantity take off
        /// </summary>
        /// <param name="fOpening"></param>
        /// <param name="doc"></param>
        private void SetFromJoins(FrameOpening fOpening, Document doc)
        {
            // Set King Start End Data
            try { SetFromJoins(fOpening.KingStudsManager.GetLeftSegment(), doc); }
            catch { }
            // Each member group has its own try block, so a null manager or a failing segment in
            // one group, such as a missing left king, still lets the right side and later groups
            // run.
            try { SetFromJoins(fOpening.KingStudsManager.GetRightSegment(), doc); }
            catch { }

            // Set Trimmer Start End Data
            try
            {
                // Trimmers may hold several segments per side, so every left segment is visited;
                // kings and bottom trimmers give one segment per side.
                fOpening.TrimmerStudsManager.GetLeftSegments().ForEach(seg => SetFromJoins(seg, doc));
            }
            catch { }

            try
            {
                fOpening.TrimmerStudsManager.GetRightSegments().ForEach(seg => SetFromJoins(seg, doc));
            }
            catch { }

            // Set Top Trimmer Start End Data
            SetStartEndDataTopTrimmers(fOpening, doc);

            //Set TopCripple Start End Data
            SetStartEndDataTopCripples(fOpening, doc);

            // Set Trimmer Bottom Start Date
            try { SetFromJoins(fOpening.BottomTrimmerStudsManager.GetLeftSegment(), doc); }
            catch { }

            try { SetFromJoins(fOpening.BottomTrimmerStudsManager.GetRightSegment(), doc); }
            catch { }


            // Set Sill Cripple Start End Data
            try
            {
                // Bottom cripples are taken from all segments at once, with no left or right
                // split.
                fOpening.BottomCrippleStudsManager.GetAllSegments().ForEach(seg => SetFromJoins(seg, doc));
            }
            catch { }

            //Set Header and Sill Segments start end datas
            //Header
            try
            {
                // Every segment of every vertical segment group in each header section goes
                // through SetFromJoins; a null HeaderFrame skips this block.
                if (fOpening.HeaderFrame != null)
                {
                    foreach (var section in fOpening.HeaderFrame.GetSingleHeaderFrames())
                    {
                        foreach (var segmentGroup in section.VerticalSegmentGroups)
                        {
                            foreach (var segment in segmentGroup.Segments)
                            {
                                SetFromJoins(segment, doc);
                            }
                        }
                    }
                }
            }
            catch { }
            //Sill
            try
            {
                // Same walk for sill sections; a null SillFrame skips it.
                if (fOpening.SillFrame != null)
                {
                    foreach (var section in fOpening.SillFrame.GetSingleHeaderFrames())
                    {
                        foreach (var segmentGroup in section.VerticalSegmentGroups)
                        {
                            foreach (var segment in segmentGroup.Segments)
                            {
                                SetFromJoins(segment, doc);
                            }
                        }
                    }
                }
            }
            catch { }
        }
        /// <summary>
        /// Public, so top cripples can be updated alone; the JoinedFrameOpening overload below does
        /// the same for each top cripple manager.
        /// </summary>
        public void SetStartEndDataTopCripples(FrameOpening fOpening, Document doc)
        {
            try
            {
                fOpening.TopCrippleStudsManager.GetAllSegments().ForEach(seg => SetFromJoins(seg, doc));
            }
            catch { }
        }

        /// <summary>
        /// This sets Start and End data for Top Trimmers
        /// </summary>
        /// <param name="fOpening"></param>
        /// <param name="doc"></param>
        private void SetStartEndDataTopTrimmers(FrameOpening fOpening, Document doc)
        {
            // Left and right top trimmers each sit in their own try, so a missing left segment
            // does not stop the right one.
            try { SetFromJoins(fOpening.TopTrimmerStudsManager.GetLeftSegment(), doc); }
            catch { }
            try { SetFromJoins(fOpening.TopTrimmerStudsManager.GetRightSegment(), doc); }
            catch { }

        }

        /// <summary>
        /// This sets trimmer Start and End data to use in quantity take off
        /// </summary>
        /// <param name="jOpening"></param>
        /// <param name="doc"></param>
        public void SetFromJoins(JoinedFrameOpening jOpening, Document doc)
        {
            // Set King Start End Data
            try { SetFromJoins(jOpening.LeftKingManager.GetLeftSegment(), doc); }
            catch { }
            try { SetFromJoins(jOpening.RightKingManager.GetLeftSegment(), doc); }
            catch { }

            // Set Bottom Cripple Start End Data
            try { jOpening.BottomCrippleManagers.ForEach(x => x.GetAllSegments().ForEach(seg => SetFromJoins(seg, doc))); }
            catch { }


            // Set Bottom Trimmer Start End Date
            try { jOpening.BottomTrimmerManagers.ForEach(x => SetFromJoins(x.GetLeftSegment(), doc)); }
            catch { }

            // Set Top Cripple Start End Data
            SetStartEndDataTopCripples(jOpening, doc);

            // Set Top Trimmer Start End Data
            try { jOpening.TopTrimmerManagers.ForEach(x => SetFromJoins(x.GetLeftSegment(), doc)); }
            catch { }


            // Set Simple Trimmer Start End Data
            try { jOpening.LeftTrimmerManager.GetLeftSegments().ForEach(seg => SetFromJoins(seg, doc)); }
            catch { }
            try { jOpening.RightTrimmerManager.GetLeftSegments().ForEach(seg => SetFromJoins(seg, doc)); }
            catch { }

            // Set SetFromJoins for OtherTrimmerManagers
            try
            {
                // The four passes over OtherTrimmerManagers share one try block, so they run in
                // order and the first exception skips the remaining passes; each sub-manager gives
                // only its left segment.
                jOpening.OtherTrimmerManagers.ForEach(x => SetFromJoins(x.Left.GetLeftSegment(), doc));
                jOpening.OtherTrimmerManagers.ForEach(x => SetFromJoins(x.Middle.GetLeftSegment(), doc));
                jOpening.OtherTrimmerManagers.ForEach(x => SetFromJoins(x.Right.GetLeftSegment(), doc));
                jOpening.OtherTrimmerManagers.ForEach(x => SetFromJoins(x.RotatedCenter.GetLeftSegment(), doc));
            }
            catch { }
        }

        /// <summary>
        /// Every segment of every top cripple manager goes through the VerticalFrameSegment
        /// overload; an exception in one stops the rest of this loop.
        /// </summary>
        public void SetStartEndDataTopCripples(JoinedFrameOpening jOpening, Document doc)
        {
            try { jOpening.TopCrippleManagers.ForEach(x => x.GetAllSegments().ForEach(seg => SetFromJoins(seg, doc))); }
            catch { }
        }

        /// <summary>
        /// A null segment does nothing; otherwise its profile curve is processed with both
        /// minus-flange flags false.
        /// </summary>
        private void SetFromJoins(VerticalFrameSegment seg, Document doc)
        {
            try
            {
                if (seg != null)
                {
                    SetFromJoins(seg.ProfileCurve, doc, false, false);
                }
            }
            catch { }
        }

        /// <summary>
        /// This sets trimmer Start and End data to use in quantity take off
        /// </summary>
        /// <param name="profileCurve"></param>
        /// <param name="doc"></param>
        public void SetFromJoins(ProfileCurve profileCurve, Document doc, bool setMinusStartFlange = false, bool setMinusEndFlange = false)
        {
            // For each framing beam of the curve, uses the elements recorded in JoinstoOnStart and
            // JoinstoOnEnd. The start element gives start data and the bottom slope, and the end
            // element gives end data and the top slope. A beam with neither join is left
            // unchanged. One try covers the whole loop, so an exception on one beam skips all
            // later beams of the curve.
            try
            {
                if (profileCurve != null)
                {
                    foreach (var fb in profileCurve.FramingBeamsMngr.FramingBeams)
                    {
                        if (fb != null)
                        {
                            // Fetched once and shared by the start and end steps.
                            var beam = fb.GetBeam(doc);

                            if (fb.JoinstoOnStart != null)
                            {
                                // Per-beam setting read by name; it decides the sign given to the
                                // copied slope.
                                var setTopBottomSlopeWithMinusSign = fb.GetBoolSetting("setTopBottomSlopeWithMinusSign");

                                //setTopBottomSlope is sent always as false, cz if its wanted to carry it out it will be done by LAYER set of data not by SetBeam that is done for sheathing too
                                BeamCreator.SetStartData(beam, fb.JoinstoOnStart.Element as FamilyInstance
                               , true, false, false, setMinusStartFlange, false, true);

                                // The slope setter gets the raw Element, while SetStartData gets
                                // it cast with as, so a joined element that is not a
                                // FamilyInstance reaches SetStartData as null but is still passed
                                // to the slope setter.
                                BeamCreator.SetBottomSlopeFromElementOnBottom(beam, fb.JoinstoOnStart.Element
                                     , _frame, _frameVectors, false, setTopBottomSlopeWithMinusSign);
                            }

                            if (fb.JoinstoOnEnd != null)
                            {
                                var setTopBottomSlopeWithMinusSign = fb.GetBoolSetting("setTopBottomSlopeWithMinusSign");

                                //setTopBottomSlope is sent as false instead of true cz it has changed to update layer only.
                                BeamCreator.SetEndData(beam, fb.JoinstoOnEnd.Element as FamilyInstance, true, false, false, setMinusEndFlange, false);

                                // The top slope comes from the end element, matching the bottom
                                // slope taken from the start element.
                                BeamCreator.SetTopSlopeFromElementOnTop(beam, fb.JoinstoOnEnd.Element
                                    , _frame, _frameVectors, false
                                    , setTopBottomSlopeWithMinusSign);
                            }
                        }
                    }
                }
            }
            catch { }
        }
    }
}
