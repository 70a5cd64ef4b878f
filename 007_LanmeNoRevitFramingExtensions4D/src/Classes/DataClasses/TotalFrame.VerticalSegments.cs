/*
 * Lists the frame's vertical members for later steps that work stud by stud, merged and sorted
 * along the frame's start-to-end direction. The members are main studs, additional studs, opening
 * kings and trimmers, ridge and valley node segments, side segments, T-join centres, and opening
 * cripples and trimmers. Each source is marked through its TMP_TAG fields so callers can tell the
 * kinds apart after sorting. Flags choose which sources take part, whether beamless segments are
 * kept, and whether split pieces get their own framing-beam manager. Bottom plate beams can also
 * be read grouped in rows.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LanmeNo.CollectionExtensions;
using LanmeNo.Geometry;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Profile;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Plate;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FrameEnds.T;
using LanmeNo.Revit.FramingExtensions4D.Classes.Mark;
using LanmeNo.Revit.FramingExtensions4D.Classes.Profile;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils.Comparers;
using Autodesk.Revit.DB;
using Document = Autodesk.Revit.DB.Document;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement;
using LanmeNo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Vertical;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses
{
    public partial class TotalFrame
    {
        #region BottomPlate

        /// <summary>
        /// Collects the beams of every bottom plate segment grouped in rows, passing each segment's
        /// separate-block plate setting if it has one and null otherwise. Segments without any
        /// non-null beam are skipped. A failure stops the loop and returns the rows gathered so
        /// far.
        /// </summary>
        public List<Tuple<int, List<List<FamilyInstance>>>> GetBottomProfileBeamsInRows(Document doc)
        {
            var beamsInRows = new List<Tuple<int, System.Collections.Generic.List<List<FamilyInstance>>>>();
            try
            {
                var bottomPlateSegments = GetBottomPlateSegments(true);
                foreach (var segment in bottomPlateSegments)
                {
                    var customConnectionBase =
                        PlateSegmentSeparateBlock.GetSegmentPlateSetting(segment, this, StudType.BottomStud)?.Block;
                    if (segment.ProfileCurve.FramingBeamsMngr.FramingBeams.Any(b => b != null))
                        beamsInRows.AddRange(GetSegmentBeamsInRows(segment, customConnectionBase, doc));
                }
            }
            catch
            {
            }

            return beamsInRows;
        }

        #endregion

        #region Openings 

        /// <summary>
        /// Gathers the king stud segments and the trimmer segments (requested with true) of every
        /// frame opening. Trimmers are first marked in TMP_TAG2 with the trimmer tag. Then every
        /// returned segment, kings and trimmers alike, gets the king tag in TMP_TAG, even when the
        /// loop ended early on an exception.
        /// </summary>
        private List<VerticalFrameSegment> GetAllOpeningsKingAndTrimmerSegments()
        {
            var verticalSegments = new List<VerticalFrameSegment>();
            try
            {
                if (HasFrameOpenings())
                {
                    foreach (var opening in FrameOpenings)
                    {
                        var kingSegments = opening.GetAllKingStudSegments();
                        if (kingSegments != null && kingSegments.Count > 0) 
                            verticalSegments.AddRange(kingSegments);

                        var trimSegments = opening.GetAllTrimmerStudSegments(true);
                        if (trimSegments != null && trimSegments.Count > 0)
                        {
                            trimSegments.ForEach(x => x.TMP_TAG2 = GLOBAL_PARAMETERS.TMP_TRIMMER_TAG);
                            verticalSegments.AddRange(trimSegments);
                        }
                    }
                }
            }
            catch
            {
            }

            verticalSegments.ForEach(x => x.TMP_TAG = GLOBAL_PARAMETERS.TMP_KING_TAG);
            return verticalSegments;
        }

        #endregion

        #region All Segments

        /// <summary>
        /// Builds the frame's vertical members as one list sorted along the start-to-end direction.
        /// Main studs, ridge and valley nodes, and side segments are always added. Additional
        /// studs, kings and trimmers, T-join centres, and opening cripples and trimmers depend on
        /// the flags. A failure outside the inner try blocks skips the remaining sources and the
        /// sort, so the unsorted list built so far is returned.
        /// </summary>
        public List<VerticalFrameSegment> GetVerticalSegmentsSortedFromStart(Document doc, bool addTJoins = true,
            bool addOpeningStuds = false, bool includeSegmentsWithNoBeams = false, bool includeKings = true,
            bool initalizeNewFramingManager = false, bool includeAdditionalStuds = false)
        {
            var verticalSegments = new List<VerticalFrameSegment>();
            try
            {
                // Computed once and passed to every AddSeparateSegments call and to the comparer,
                // so all pieces are split and ordered against the same direction.
                var startToEndDir = CommonWallFrameInfo.StartToEndDirection.GetXYZ();

                //ADD MAIN STUDS
                TotalFrameGetElementsExtensions.GetStudSegments(this, true).ForEachExt(x =>
                    TotalFrameUtils.AddSeparateSegments(x, ref verticalSegments, doc, startToEndDir, 
                        string.Empty, false, initalizeNewFramingManager, includeSegmentsWithNoBeams));

                //ADD ADDITIONAL STUDS
                if (AdditionalElementsManager?.Vertical != null && includeAdditionalStuds)
                {
                    // Each beam of an additional vertical element becomes its own segment. TMP_TAG
                    // marks it as additional, TMP_TAG2 holds its 0-based index within that
                    // element, and TMP_TAG3 holds the created segment's UID, so each piece can be
                    // traced back.
                    foreach (var additionalVert in AdditionalElementsManager.Vertical)
                    {
                        if (additionalVert?.CreatedSegment != null)
                        {
                            var index = 0;
                            foreach (var beam in additionalVert.CreatedSegment.GetAllBeams(doc))
                            {
                                if (!(beam is null))
                                {
                                    var segment = new VerticalFrameSegment(beam.GetLocationCurveCurve())
                                    {
                                        TMP_TAG = "AdditionalStud",
                                        TMP_TAG2 = (index++).ToString(),
                                        TMP_TAG3 = additionalVert.CreatedSegment.UID
                                    };

                                    // With initalizeNewFramingManager the piece gets a new manager
                                    // holding only its own beam; otherwise it shares the created
                                    // segment's manager, which holds all that element's beams.
                                    if (initalizeNewFramingManager)
                                        segment.ProfileCurve.FramingBeamsMngr =
                                            new FramingBeamsManager(new FramingBeam(beam, string.Empty));
                                    else segment.ProfileCurve.FramingBeamsMngr = 
                                        additionalVert.CreatedSegment.ProfileCurve.FramingBeamsMngr;
                                    
                                    verticalSegments.Add(segment);
                                }
                            }

                            // Also adds a beamless segment over the whole created curve, carrying
                            // the created segment's UID, whether or not beams were added above.
                            if (includeSegmentsWithNoBeams)
                                verticalSegments.Add(new VerticalFrameSegment(additionalVert.CreatedSegment.ProfileCurve.GetCurve())
                                {
                                    UID = additionalVert.CreatedSegment.UID
                                });
                        }
                    }
                }

                //ADD KINGS
                if (includeKings)
                {
                    // Kings arrive with the king tag already set by
                    // GetAllOpeningsKingAndTrimmerSegments, and the trimmers among them keep the
                    // trimmer tag in TMP_TAG2.
                    var allKings = GetAllOpeningsKingAndTrimmerSegments();
                    allKings?.ForEach(x => TotalFrameUtils.AddSeparateSegments(x, ref verticalSegments, doc, startToEndDir, 
                        GLOBAL_PARAMETERS.TMP_KING_TAG, false, initalizeNewFramingManager, 
                        includeSegmentsWithNoBeams));
                }

                //ADD RIDGE
                if (TopProfileNodes != null && TopProfileNodes.Count > 0)
                {
                    // Ridge segments of top profile nodes are added untagged; bottom profile nodes
                    // below do the same, their Ridge member serving as the valley.
                    foreach (var node in TopProfileNodes)
                    {
                        if (node.Ridge != null)
                        {
                            TotalFrameUtils.AddSeparateSegments(node.Ridge, ref verticalSegments, doc, startToEndDir, 
                                string.Empty, false, initalizeNewFramingManager, 
                                includeSegmentsWithNoBeams);
                        }
                    }
                }

                //ADD VALLEY
                if (BottomProfileNodes != null && BottomProfileNodes.Count > 0)
                {
                    foreach (var node in BottomProfileNodes)
                    {
                        if (node.Ridge != null)
                        {
                            TotalFrameUtils.AddSeparateSegments(node.Ridge, ref verticalSegments, doc, startToEndDir,
                                string.Empty, false, initalizeNewFramingManager, 
                                includeSegmentsWithNoBeams);
                        }
                    }
                }

                //ADD SIDE SEGMENTS
                verticalSegments.AddRange(GetVerticalSegmentsOfFrameSides(doc, includeSegmentsWithNoBeams, initalizeNewFramingManager));

                //ADD CENTER T-JOIN SEGMENTS
                try
                {
                    // T-join handling has its own try, so a failure there skips only the remaining
                    // T-joins and the listing continues with the opening members.
                    if (addTJoins && TJoinsManger != null && TJoinsManger.TJoins != null)
                        foreach (var tJoin in TJoinsManger.TJoins)
                        {
                            if (tJoin?.CenterSegment != null)
                            {
                                var beams = tJoin.CenterSegment.GetAllBeams(doc);
                                if (beams.Any())
                                {
                                    // Only beams facing along the start-to-end direction, in
                                    // either sense, are split out. The index counts only those
                                    // beams, so TMP_TAG2 numbers them 0, 1, 2 in order.
                                    var index = 0;
                                    foreach (var beam in beams)
                                        if (!(beam is null))
                                            if (beam.FacingOrientation.IsVectorsEqualAnySide(startToEndDir))
                                            {
                                                var segment = new VerticalFrameSegment(beam.GetLocationCurveCurve())
                                                {
                                                    TMP_TAG = GLOBAL_PARAMETERS.TMP_TJOIN_TAG,
                                                    TMP_TAG2 = (index++).ToString(),
                                                    TMP_TAG3 = tJoin.CenterSegment.UID
                                                };

                                                if (initalizeNewFramingManager)
                                                {
                                                    segment.ProfileCurve.FramingBeamsMngr =
                                                        new FramingBeamsManager(new FramingBeam(beam, string.Empty));
                                                }
                                                else
                                                {
                                                    segment.ProfileCurve.FramingBeamsMngr =
                                                        tJoin.CenterSegment.ProfileCurve.FramingBeamsMngr;
                                                }

                                                verticalSegments.Add(segment);
                                            }
                                }

                                // The T-join's centre segment itself is added when beamless
                                // segments are wanted, in addition to any per-beam segments above.
                                if (includeSegmentsWithNoBeams)
                                    verticalSegments.Add(tJoin.CenterSegment);
                            }
                        }
                }
                catch
                {
                }

                //ADD STUDS FROM OPENINGS SIDE
                try
                {
                    // Each kind of opening member has its own try, so one failing kind does not
                    // stop the other kinds or the other openings. A joined opening adds its own
                    // members of the same kinds under the same tags.
                    if (addOpeningStuds)
                        foreach (var opening in FrameOpenings)
                        {
                            //BOTTOM CRIPPLES 
                            try {
                                if (opening.BottomCrippleStudsManager != null)
                                    opening.BottomCrippleStudsManager.GetAllSegments().ForEach(
                                        x => TotalFrameUtils.AddSeparateSegments(x, ref verticalSegments, doc, startToEndDir, 
                                            GLOBAL_PARAMETERS.TMP_BOTTOM_CRIPPLE_TAG, false, initalizeNewFramingManager, 
                                            includeSegmentsWithNoBeams));
                                if (opening.IsJoinedOpening())
                                    opening.JoinedOpening.GetAllBottomCrippleSegments().ForEach(
                                        x => TotalFrameUtils.AddSeparateSegments(x, ref verticalSegments, doc, startToEndDir, 
                                            GLOBAL_PARAMETERS.TMP_BOTTOM_CRIPPLE_TAG, false, initalizeNewFramingManager, 
                                            includeSegmentsWithNoBeams));
                            }
                            catch
                            {
                            }

                            //TOP CRIPPLES
                            try {
                                if (opening.TopCrippleStudsManager != null)
                                    opening.TopCrippleStudsManager.GetAllSegments().ForEach(
                                        x => TotalFrameUtils.AddSeparateSegments(x, ref verticalSegments, doc, startToEndDir, 
                                            GLOBAL_PARAMETERS.TMP_TOP_CRIPPLE_TAG, false, initalizeNewFramingManager, 
                                            includeSegmentsWithNoBeams));
                                if (opening.IsJoinedOpening())
                                    opening.JoinedOpening.GetAllTopCrippleSegments().ForEach(x => 
                                        TotalFrameUtils.AddSeparateSegments(x, ref verticalSegments, doc, startToEndDir, 
                                            GLOBAL_PARAMETERS.TMP_TOP_CRIPPLE_TAG, false, initalizeNewFramingManager, 
                                            includeSegmentsWithNoBeams));
                            }
                            catch
                            {
                            }

                            //TOP TRIMMERS
                            try
                            {
                                // Top trimmers are checked with HasTopTrimmers rather than a null
                                // test on their manager.
                                if (opening.HasTopTrimmers())
                                    opening.TopTrimmerStudsManager.GetAllSegments().ForEach(x => 
                                        TotalFrameUtils.AddSeparateSegments(x, ref verticalSegments, doc, startToEndDir, 
                                            GLOBAL_PARAMETERS.TMP_TOP_TRIMMER_TAG, false, initalizeNewFramingManager, 
                                            includeSegmentsWithNoBeams));
                                if (opening.IsJoinedOpening())
                                    opening.JoinedOpening.GetAllTopTrimmerSegments().ForEach(x => 
                                        TotalFrameUtils.AddSeparateSegments(x, ref verticalSegments, doc, startToEndDir, 
                                            GLOBAL_PARAMETERS.TMP_TOP_TRIMMER_TAG, false, initalizeNewFramingManager, 
                                            includeSegmentsWithNoBeams));
                            }
                            catch
                            {
                            }

                            //BOTTOM TRIMMERS
                            try
                            {
                                if (opening.BottomTrimmerStudsManager != null)
                                    opening.BottomTrimmerStudsManager.GetAllSegments().ForEach(x => 
                                        TotalFrameUtils.AddSeparateSegments(x, ref verticalSegments, doc, startToEndDir, 
                                            GLOBAL_PARAMETERS.TMP_BOTTOM_TRIMMER_TAG, false, initalizeNewFramingManager, 
                                            includeSegmentsWithNoBeams));
                                if (opening.IsJoinedOpening())
                                    opening.JoinedOpening.GetAllBottomTrimmerSegments().ForEach(x => 
                                        TotalFrameUtils.AddSeparateSegments(x, ref verticalSegments, doc, startToEndDir, 
                                            GLOBAL_PARAMETERS.TMP_BOTTOM_TRIMMER_TAG, false, initalizeNewFramingManager, 
                                            includeSegmentsWithNoBeams));
                            }
                            catch
                            {
                            }
                        }
                }
                catch
                {
                }

                // Sort vertical segments
                var comparer = new VerticalFrameSegmentByDirectionComparer(startToEndDir, doc);
                // Sorting last puts the segments from every source into one order along the
                // start-to-end direction, as judged by the comparer, which also receives the
                // document.
                verticalSegments.Sort(comparer);
            }
            catch
            {
            }

            return verticalSegments;
        }

        
        /// <summary>
        /// Instance shortcut for the static side-segment listing below.
        /// </summary>
        private List<VerticalFrameSegment> GetVerticalSegmentsOfFrameSides(Document doc, bool includeSegmentsWithNoBeams, bool initalizeNewFramingManager)
        {
            return GetVerticalSegmentsOfFrameSides(this, doc, includeSegmentsWithNoBeams, initalizeNewFramingManager);
        }

        /// <summary>
        /// Sets the side tag on each of the frame's side segments in place, then adds them, split
        /// through AddSeparateSegments, using the left-to-right vector rather than the start-to-end
        /// one. A frame with no side segments gives an empty list.
        /// </summary>
        public static List<VerticalFrameSegment> GetVerticalSegmentsOfFrameSides(TotalFrame frame,
            Document doc, bool includeSegmentsWithNoBeams, bool initalizeNewFramingManager)
        {
            var verticalSegments = new List<VerticalFrameSegment>();
            if (frame.SideSegments != null)
            {
                frame.SideSegments.ForEach(x => x.TMP_TAG = GLOBAL_PARAMETERS.TMP_SIDE_TAG);
                frame.SideSegments.ForEach(x =>
                    TotalFrameUtils.AddSeparateSegments(x, ref verticalSegments, doc, frame.CommonWallFrameInfo.FrameV.LeftToRight,
                        GLOBAL_PARAMETERS.TMP_SIDE_TAG, false, initalizeNewFramingManager,
                        includeSegmentsWithNoBeams));
            }

            return verticalSegments;
        }

        #endregion
    }
}
