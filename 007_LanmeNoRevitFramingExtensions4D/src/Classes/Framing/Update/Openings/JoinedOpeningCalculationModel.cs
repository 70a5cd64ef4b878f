/*
 * Builds the sill and header segment pools for a group of joined framing openings. For each
 * opening in join order it takes the bottom or top curve, widened by side offsets on the outer
 * ends and on inner ends whose trimmer config asks for them. It then merges neighbouring curves
 * from right to left when their geometry allows and, unless told not to, when the join config
 * allows. Each merged line is tagged with the in-between joins at its ends and between its
 * openings. Its ends are then moved by pass-through distances plus lengthening taken from the
 * outer joins, and the lines are collected into a SharedSegmentDatabase.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.JoinedOpening;
using LanmeNo.Revit.FramingExtensions4D.Classes.Mark;
using LanmeNo.Revit.FramingExtensions4D.Classes.Profile;
using LanmeNo.Wpf.Styles;
using System.Collections.Generic;
using System.Linq;
using static LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening.FrameOpening;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Openings
{
    public class JoinedOpeningCalculationModel
    {
        /// <summary>
        /// Joins between neighbouring openings; GetWithInBetweenInfo matches them by the opening on
        /// their Left and Right sides, so each line end can be tied to its join.
        /// </summary>
        private readonly List<InBetweenVerticalOpeningJoin> _inBetweens;
        /// <summary>
        /// Supplies OpeningsInJoin, whose order decides which ends count as outer (first opening's
        /// left, last opening's right) and which openings are paired as neighbours.
        /// </summary>
        private readonly JoinedFrameOpening _jOpening;
        private readonly FrameVectors _frameVectors;
        /// <summary>
        /// Passed unchanged to every pass-through distance calculation, for both sill and header
        /// ends.
        /// </summary>
        private readonly double _coreLayerWidth;
        /// <summary>
        /// Source of trimmer and join configs and of the frame's tool settings; it is also passed
        /// to IncludeOpeningSideOffset as its InBetweenBase.
        /// </summary>
        private readonly JoinedOpeningUpdater _jOpeningUpdater;

        /// <summary>
        /// Only references are stored, so the joined opening and in-between list are read as they
        /// stand when a calculation runs.
        /// </summary>
        public JoinedOpeningCalculationModel(JoinedFrameOpening jOpening, List<InBetweenVerticalOpeningJoin> inBetweens, FrameVectors frameVectors, double coreLayerWidth, JoinedOpeningUpdater jOpeningUpdater)
        {
            _coreLayerWidth = coreLayerWidth;
            _frameVectors = frameVectors;
            _jOpening = jOpening;
            _inBetweens = inBetweens;
            _jOpeningUpdater = jOpeningUpdater;

        }
        internal bool IsBottomValid()
        {
            // Revit is happy with joining the bottoms (for now), so no need to do detailed checks
            return true;
        }

        internal bool IsTopValid()
        {
            // Revit is happy with joining the tops (for now), so no need to do detailed checks
            return true;
        }

        /// <summary>
        /// Exceptions are swallowed, so a failure while building lines returns an empty database,
        /// and a failure while adding keeps the segments added before it.
        /// </summary>
        internal SharedSegmentDatabase CalculateSillPool(Document doc)
        {
            var neededSillPool = new SharedSegmentDatabase();
            try
            {
                GetBottomLinesSpanningOpenings(doc).ForEach(x =>
                {
                    neededSillPool.AddSharedSegment(x);
                });
            }
            catch { }
            return neededSillPool;
        }
        /// <summary>
        /// Passing checkTrimmerConfigForJoinAllowance as false merges every pair of geometrically
        /// joinable neighbours without consulting the join config.
        /// </summary>
        public List<SharedOpeningSegmentWithInBetweens> GetBottomLinesSpanningOpenings(Document doc, bool checkTrimmerConfigForJoinAllowance = true)
        {
            var sharedLinesBetweenOpenings = new List<SharedBetweenOpenings<Line>>();
            for (int i = 0; i < _jOpening.OpeningsInJoin.Count; i++)
            {
                var fOpening = _jOpening.OpeningsInJoin[i];

                // Outer ends always keep their side offsets; an inner end takes the trimmer
                // setting of the pair of openings it sits between.
                var includeLeftSideOffset = i == 0;
                var includeRightSideOffset = i == (_jOpening.OpeningsInJoin.Count - 1);

                if (!includeLeftSideOffset)
                    includeLeftSideOffset = IncludeOpeningSideOffset(_jOpening.OpeningsInJoin, i, true, _jOpeningUpdater, _jOpening);
                if (!includeRightSideOffset)
                    includeRightSideOffset = IncludeOpeningSideOffset(_jOpening.OpeningsInJoin, i, false, _jOpeningUpdater, _jOpening);

                sharedLinesBetweenOpenings.Add(new SharedBetweenOpenings<Line>
                    (
                        fOpening.OpeningInfo.GetBottomCurveWithBothOpeningOffsets(_frameVectors, fOpening, 
                        includeLeftSideOffset, includeRightSideOffset, true),
                        fOpening.OpeningInfo.OpeningUID
                     )
                );
            }


            double joinNeihboursTolerance = 0;
            // Bottom lines pass the downward vector, and zero tolerance. The header stud type has
            // no effect here because top is false, so only the bottom config check can apply.
            JoinNeigboursWithTolerance(sharedLinesBetweenOpenings, joinNeihboursTolerance,
                _frameVectors.BottomToTop.Negate(), false,
                GLOBAL_SETTINGS.StandartHeaderStudType, !checkTrimmerConfigForJoinAllowance, true);

            // Merging must come before this lookup because the responsible joins depend on which
            // openings each merged line spans; end offsets come after because they read those
            // joins.
            var sharedOpeningSegmentsWithInBetweenInfo = GetWithInBetweenInfo(sharedLinesBetweenOpenings);

            ApplyTrimmerOffsetsOnLineEnds(sharedOpeningSegmentsWithInBetweenInfo, doc, false);
            return sharedOpeningSegmentsWithInBetweenInfo;
        }

        /// <summary>
        /// For an inner end, reads the trimmer setting of the pair (index-1, index) when
        /// includeLeft is true, or (index, index+1) otherwise. Any failure, such as an out-of-range
        /// neighbour index or a missing config, yields true so the offset is kept.
        /// </summary>
        public static bool IncludeOpeningSideOffset(
            List<FrameOpening> fOpenings,
            int index,
            bool includeLeft,
            InBetweenBase jOpeningUpdater,
            JoinedFrameOpening jOpening)
        {
            try
            {
                if (includeLeft)
                    return jOpeningUpdater.GetConfig(fOpenings[index - 1], fOpenings[index], jOpening, false).Trimmer.IncludeOpeningSideOffsets;
                else
                    return jOpeningUpdater.GetConfig(fOpenings[index], fOpenings[index + 1], jOpening, false).Trimmer.IncludeOpeningSideOffsets;
            }
            catch { }
            // Default to true if anything fails
            return true;
        }

        /// <summary>
        /// For a line shared by openings A and B the list becomes [join ending at A, join A-B, join
        /// starting at B]: n openings give n+1 entries, with the outer joins first and last. A
        /// single opening gets two entries, since index 0 is both first and last.
        /// </summary>
        private List<SharedOpeningSegmentWithInBetweens> GetWithInBetweenInfo(List<SharedBetweenOpenings<Line>> sharedLinesBetweenOpenings)
        {
            var sharedOpeningSegmentsWithInBetweenInfo = new List<SharedOpeningSegmentWithInBetweens>();
            foreach (var bottomLine in sharedLinesBetweenOpenings)
            {
                var responsibleInBetweens = new List<InBetweenVerticalOpeningJoin>();
                try
                {
                    for (int i = 0; i < bottomLine.SharedBetween.Count; i++)
                    {
                        if (i == 0)
                        {
                            //Left most one should be figured out too
                            var inBetweenRight = _inBetweens.Find(x => x.InBetween.Right.Item == bottomLine.SharedBetween[i]);
                            responsibleInBetweens.Add(inBetweenRight);
                        }

                        //inbetweens
                        if (i == bottomLine.SharedBetween.Count - 1)
                        {
                            //Righmost one can be diff thant just +1 (that wont exist)
                            var inBetweenLeft = _inBetweens.Find(x => x.InBetween.Left.Item == bottomLine.SharedBetween[i]);
                            responsibleInBetweens.Add(inBetweenLeft);
                        }
                        else
                        {
                            var inBetwen = _inBetweens.Find(x => x.InBetween.Left.Item == bottomLine.SharedBetween[i]
                                && x.InBetween.Right.Item == bottomLine.SharedBetween[i + 1]);
                            responsibleInBetweens.Add(inBetwen);
                        }
                    }
                }
                catch { }

                // Built even when the lookup above threw, keeping whatever joins were found before
                // the failure.
                var sharedSegment = new SharedSegmentDatabase.SharedOpeningSegment();
                sharedSegment.SharedBetween = bottomLine.SharedBetween;
                sharedSegment.Segment = new FrameOpeningSegment();
                sharedSegment.Segment.ProfileCurve = new ProfileCurve(bottomLine.SharedItem);

                var newSharedSegment = new SharedOpeningSegmentWithInBetweens(sharedSegment, responsibleInBetweens);

                sharedOpeningSegmentsWithInBetweenInfo.Add(newSharedSegment);
            }

            return sharedOpeningSegmentsWithInBetweenInfo;
        }

        /// <summary>
        /// Only the first and last in-betweens, the outer joins, drive the end offsets. If either
        /// is null or a calculation throws, that segment keeps its unadjusted line and the loop
        /// moves on.
        /// </summary>
        private void ApplyTrimmerOffsetsOnLineEnds(List<SharedOpeningSegmentWithInBetweens> sharedOpeningSegmentsWithInBetweenInfo, Document doc, bool top)
        {
            foreach (var sharedSegment in sharedOpeningSegmentsWithInBetweenInfo)
            {
                try
                {
                    var leftInBetween = sharedSegment.InBetweens.First();
                    var rightInBetween = sharedSegment.InBetweens.Last();

                    double leftDistance;
                    double rightDistance;
                    double leftLengthened;
                    double rightLengthened;

                    var toolsSettings = _jOpeningUpdater.Frame.CommonWallFrameInfo.ToolsSettings;

                    if (top)
                    {
                        Joins.TwoElementsConnectionType leftConnection;
                        // The side flag is false for the left join and true for the right one.
                        OpeningOpeningJoinController.GetPassThroughDistanceTop(_frameVectors, leftInBetween, toolsSettings, leftInBetween.Config, doc, _coreLayerWidth, false, out leftConnection, out leftDistance, out leftLengthened, StudType.HeaderStud);
                        Joins.TwoElementsConnectionType rightConnection;
                        OpeningOpeningJoinController.GetPassThroughDistanceTop(_frameVectors, rightInBetween, toolsSettings, rightInBetween.Config, doc, _coreLayerWidth,true, out rightConnection, out rightDistance, out rightLengthened, StudType.HeaderStud);
                        sharedSegment.LeftConnection = leftConnection;
                        sharedSegment.RightConnection = rightConnection;

                        double topSupportLeftDistance;
                        double topSupportRightDistance;
                        double topSupportLeftLengthened;
                        double topSupportRightLengthened;
                        Joins.TwoElementsConnectionType topSupportLeftConnection;
                        // Top-support headers get their own distances and lengthening from the
                        // same joins, but their connection type is then forced to PassThrough
                        // whatever the calculation returned.
                        OpeningOpeningJoinController.GetPassThroughDistanceTop(_frameVectors, leftInBetween, toolsSettings, leftInBetween.Config, doc, _coreLayerWidth, false, out topSupportLeftConnection, out topSupportLeftDistance, out topSupportLeftLengthened, StudType.TopSupportHeaderStud);
                        Joins.TwoElementsConnectionType topSupportRightConnection;
                        OpeningOpeningJoinController.GetPassThroughDistanceTop(_frameVectors, rightInBetween, toolsSettings, rightInBetween.Config, doc, _coreLayerWidth, true, out topSupportRightConnection, out topSupportRightDistance, out topSupportRightLengthened, StudType.TopSupportHeaderStud);
                        topSupportRightConnection = Joins.TwoElementsConnectionType.PassThrough;
                        topSupportLeftConnection = Joins.TwoElementsConnectionType.PassThrough;
                        sharedSegment.TopSupportHeaderLeftConnection = topSupportLeftConnection;
                        sharedSegment.TopSupportHeaderRightConnection = topSupportRightConnection;
                        sharedSegment.TopSupportHeaderLeftLengthened = topSupportLeftLengthened;
                        sharedSegment.TopSupportHeaderRightLengthened = topSupportRightLengthened;
                        sharedSegment.TopSupportHeaderLeftDistanceToStop = topSupportLeftDistance;
                        sharedSegment.TopSupportHeaderRightDistanceToStop = topSupportRightDistance;
                    }
                    else
                    {
                        Joins.TwoElementsConnectionType leftConnection;
                        // The bottom variant returns its outputs in a different order: distance,
                        // lengthened, then connection.
                        OpeningOpeningJoinController.GetPassThroughDistanceBottom(_frameVectors, leftInBetween, toolsSettings, leftInBetween.Config, doc, _coreLayerWidth, false, out leftDistance, out leftLengthened, out leftConnection);
                        Joins.TwoElementsConnectionType rightConnection;
                        OpeningOpeningJoinController.GetPassThroughDistanceBottom(_frameVectors, rightInBetween, toolsSettings, rightInBetween.Config, doc, _coreLayerWidth, true, out rightDistance, out rightLengthened, out rightConnection);
                        sharedSegment.LeftConnection = leftConnection;
                        sharedSegment.RightConnection = rightConnection;
                    }


                    sharedSegment.LeftLengthened = leftLengthened;
                    sharedSegment.RightLengthened = rightLengthened;

                    sharedSegment.LeftDistanceToStop = leftDistance;
                    sharedSegment.RightDistanceToStop = rightDistance;

                    // Each end moves by distance plus lengthening; a left distance of 0.1 with
                    // 0.05 lengthened offsets the left end by 0.15. For top lines these are the
                    // standard header values, not the top-support ones.
                    var leftStud = leftDistance + leftLengthened;
                    var rightStud = rightDistance + rightLengthened;
                    sharedSegment.SharedSegment.Segment.ApplyEndOffsets(leftStud, rightStud, _frameVectors);

                }
                catch { }
            }
        }

        /// <summary>
        /// Walks from the last line down so removing index i never shifts lines not yet visited,
        /// and a merged line placed at i-1 is compared with i-2 on the next pass, letting chains
        /// collapse. With joinable A, B, C: i=2 gives [A, B+C], then i=1 gives one line spanning
        /// all three.
        /// </summary>
        public void JoinNeigboursWithTolerance(List<SharedBetweenOpenings<Line>> lines,
            double joinNeihboursTolerance,
            XYZ lastInThisVectorIsOriginalOriginIfJoined, bool top,
            StudType headerStudType,
            bool dontCheckConfig = false,
            bool joinOnlySameDirectionLines = true)
        {
            for (int i = lines.Count - 1; i > 0; i--)
            {
                var fromRight = lines[i];
                var fromLeft = lines[i - 1];

                // Geometry is checked first; the config check runs only for lines that can join,
                // and dontCheckConfig skips it.
                if (fromRight.CanJoinWith(fromLeft, joinNeihboursTolerance,
                    lastInThisVectorIsOriginalOriginIfJoined, _frameVectors, joinOnlySameDirectionLines))
                {
                    if (dontCheckConfig || IsJoinAllowedBySettings(fromRight, fromLeft, top, headerStudType))
                    {
                        lines[i - 1] = fromRight.JoinWith(fromLeft, lastInThisVectorIsOriginalOriginIfJoined, _frameVectors.Normal);
                        lines.RemoveAt(i);
                    }
                }
            }
        }

        /// <summary>
        /// Returns false when no join config exists for the pair or the lookup throws, so an
        /// unknown configuration blocks the merge.
        /// </summary>
        private bool IsJoinAllowedBySettings(SharedBetweenOpenings<Line> fromRight, SharedBetweenOpenings<Line> fromLeft, bool top, StudType headerStudType)
        {
            try
            {
                var jConfig = _jOpeningUpdater.GetJoinConfig(fromRight, fromLeft);
                if (jConfig != null)
                {
                    if (top)
                        return OpeningOpeningJoinController.IsConfigAllowingToJoinLeftRightOnTop(jConfig, headerStudType);
                    else
                        return OpeningOpeningJoinController.IsConfigAllowingToJoinLeftRightOnBottom(jConfig);
                }
            }
            catch
            { }
            return false;
        }

        /// <summary>
        /// Same failure handling as CalculateSillPool; the stud type chooses between standard and
        /// top-support header joining.
        /// </summary>
        internal SharedSegmentDatabase CalculateHeaderPool(Document doc, StudType headerStudType)
        {
            var neededHeaderPool = new SharedSegmentDatabase();
            try
            {
                GetTopLinesSpanningOpenings(doc, headerStudType).ForEach(x =>
                {
                    neededHeaderPool.AddSharedSegment(x);
                });
            }
            catch { }
            return neededHeaderPool;
        }

        public List<SharedOpeningSegmentWithInBetweens> GetTopLinesSpanningOpenings(Document doc, StudType headerStudType, bool checkTrimmerConfigForJoinAllowance = true)
        {
            var sharedLinesBetweenOpenings = new List<SharedBetweenOpenings<Line>>();
            for (int i = 0; i < _jOpening.OpeningsInJoin.Count; i++)
            {
                var fOpening = _jOpening.OpeningsInJoin[i];

                var includeLeftSideOffset = i == 0;
                var includeRightSideOffset = i == (_jOpening.OpeningsInJoin.Count - 1);

                if (!includeLeftSideOffset)
                    includeLeftSideOffset = IncludeOpeningSideOffset(_jOpening.OpeningsInJoin, i, true, _jOpeningUpdater, _jOpening);
                if (!includeRightSideOffset)
                    includeRightSideOffset = IncludeOpeningSideOffset(_jOpening.OpeningsInJoin, i, false, _jOpeningUpdater, _jOpening);
                sharedLinesBetweenOpenings.Add(new SharedBetweenOpenings<Line>
                    (
                        fOpening.OpeningInfo.GetTopCurveWithBothOpeningOffsets(_frameVectors, fOpening, includeLeftSideOffset, includeRightSideOffset, true),
                        fOpening.OpeningInfo.OpeningUID
                     )
                );
            }


            double joinNeihboursTolerance = 0;
            // Top-support headers use an unbounded tolerance, skip the config check and accept
            // lines of differing direction, so the gap size never blocks a merge that CanJoinWith
            // otherwise allows.
            if (headerStudType == StudType.TopSupportHeaderStud)
            {
                joinNeihboursTolerance = double.MaxValue;
                //Always join lower headers
                JoinNeigboursWithTolerance(sharedLinesBetweenOpenings, joinNeihboursTolerance,
                _frameVectors.BottomToTop, true, headerStudType, true, false);
            }
            else
            {
                // Standard headers use zero tolerance and same-direction lines only, with the
                // config check controlled by checkTrimmerConfigForJoinAllowance.
                JoinNeigboursWithTolerance(sharedLinesBetweenOpenings, joinNeihboursTolerance,
                _frameVectors.BottomToTop, true, headerStudType, !checkTrimmerConfigForJoinAllowance, true);
            }



            var sharedOpeningSegmentsWithInBetweenInfo = GetWithInBetweenInfo(sharedLinesBetweenOpenings);

            // top=true also fills the top-support header distances, lengthening and connections on
            // each segment.
            ApplyTrimmerOffsetsOnLineEnds(sharedOpeningSegmentsWithInBetweenInfo, doc, true);

            return sharedOpeningSegmentsWithInBetweenInfo;
        }
    }
}
