/*
 * Turns a joined opening into an ordered list of vertical-segment records for the gaps between its
 * neighbouring openings. The openings are sorted and paired as consecutive neighbours. For each
 * pair, the facing side curves are tested for touching or overlapping, and if apart they are
 * rebuilt with the side offsets the join configuration asks for. The list starts with a record for
 * the outer left side, then holds one record per pair that has a common line, and ends with a
 * record for the outer right side. The two side records carry king pass-through offsets as tags.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using LanmeNo.Geometry;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening.OpeningModel;
using LanmeNo.Revit.FramingExtensions4D.Classes.Profile;
using LanmeNo.Revit.FramingExtensions4D.Classes.Mark;
using LanmeNo.Utilities;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.JoinedOpening
{
    public static class OpeningJoinAnalyzer
    {
        public static List<CommonVerticalSegmentsBetweenJoinedOpenings> AnalyzeJoins(
            JoinedFrameOpening jOpening, 
            FrameVectors frameVectors,
            Document doc, 
            InBetweenBase jUpdater, TotalFrame frame, FramingHost frameHost)
        {
            List<CommonVerticalSegmentsBetweenJoinedOpenings> joins = new List<CommonVerticalSegmentsBetweenJoinedOpenings>();
            

            // Fewer than two openings give no pairs, so the loop never runs and an empty list is
            // returned. With three openings A, B, C the pairs are (A,B) and (B,C), giving up to
            // four records: left side, A|B, B|C, right side.
            var pairedOpenings = PairOpenings(jOpening, frameVectors);
                

            for (int i = 0; i < pairedOpenings.Count; i++)
            {
                var pairedOpening = pairedOpenings[i];

                // right is the right edge of the left opening (Item1) and left is the left edge of
                // the right opening (Item2). IsZeroGap fills both first.
                Line left;
                Line right;
                // When the openings are apart, both curves are rebuilt with side offsets included
                // only if the pair's trimmer config says so. Touching or overlapping pairs keep
                // the curves IsZeroGap built.
                if (!IsZeroGap(pairedOpening, frameVectors, out left, out right))
                {
                    right = pairedOpening.Item1.OpeningInfo.GetRightCurveWithOpeningOffset(frameVectors, pairedOpening.Item1, jUpdater.GetConfig(pairedOpening.Item1, pairedOpening.Item2, jOpening, takeConfigsFromOpenings: false).Trimmer.IncludeOpeningSideOffsets, true);
                    left = pairedOpening.Item2.OpeningInfo.GetLeftCurveWithOpeningOffset(frameVectors, pairedOpening.Item2, jUpdater.GetConfig(pairedOpening.Item1, pairedOpening.Item2, jOpening, takeConfigsFromOpenings: false).Trimmer.IncludeOpeningSideOffsets, true);
                }

                // Shared part of the two facing curves. When it is null no centre record is added
                // for this pair, but the side records are still added on the first and last pair.
                var common = LineUtils.GetCommonLine(right, left, frameVectors.Normal, frameVectors.LeftToRight, false);

                // The outer left record uses sentinel strings for Left and Common with no curve,
                // and puts the leftmost opening's left edge, with offsets, in Right.
                if (i == 0) //add left ones
                {
                    CommonVerticalSegmentsBetweenJoinedOpenings jJoin = new CommonVerticalSegmentsBetweenJoinedOpenings()
                    {
                        Left = new ItemAndSerializedCurve<string>("-LEFT_SIDE_OF_JOINED_OPENING-", null),
                        Common = new ItemAndSerializedCurve<string>("-LEFT_SIDE_OF_JOINED_OPENING-", null),
                        Right = new ItemAndSerializedCurve<string>(pairedOpening.Item1.OpeningInfo.OpeningUID, new Classes.DataClasses.SerializableCurve(pairedOpening.Item1.OpeningInfo.GetLeftCurveWithOpeningOffset(frameVectors, pairedOpening.Item1, true, true))),
                        GapWidth = 0
                    };

                    var kingPassTrough = jOpening.GetMostLeftOpening().GetKingPassTrough(doc, Frame.FrameSide.Left, GLOBAL_SETTINGS.StandartHeaderStudType, jUpdater.Frame);
                    var kingPassTroughTopSupport = jOpening.GetMostLeftOpening().GetKingPassTrough(doc, Frame.FrameSide.Left, StudType.TopSupportHeaderStud, jUpdater.Frame);

                    // The values stored are the ones taken from the king manager, which is
                    // obtained even when kings may not exist yet. One value is for the standard
                    // header stud type and one for the top support header.
                    var manager = jOpening.GetMostLeftKingManagerWhenKingsMightNotExist(doc, frame, frameHost);
                    kingPassTrough = FrameOpening.GetKingPassTrough(manager, doc, Frame.FrameSide.Left, GLOBAL_SETTINGS.StandartHeaderStudType, jUpdater.Frame);
                    kingPassTroughTopSupport = FrameOpening.GetKingPassTrough(manager, doc, Frame.FrameSide.Left, StudType.TopSupportHeaderStud, jUpdater.Frame);

                    // Tags go on the sentinel Left item. GetAdditionalOffset picks between the two
                    // keys by header stud type.
                    jJoin.Left.AddTag("KING_OFFSET_FROM_TRIMMER_OR_OPENING_SIDE", kingPassTrough);
                    jJoin.Left.AddTag("KING_OFFSET_FROM_TRIMMER_OR_OPENING_SIDE_FOR_TOP_SUPPORT_HEADER", kingPassTroughTopSupport);

                    joins.Add(jJoin);
                }

                if (common != null)
                {
                    // Left holds the left opening's UID and its right edge, Right holds the right
                    // opening's UID and its left edge, and Common holds the shared line. GapWidth
                    // is computed from the start points of the two facing curves, with LeftToRight
                    // passed as the direction.
                    CommonVerticalSegmentsBetweenJoinedOpenings join = new CommonVerticalSegmentsBetweenJoinedOpenings()
                    {
                        Left = new ItemAndSerializedCurve<string>(pairedOpening.Item1.OpeningInfo.OpeningUID, new Classes.DataClasses.SerializableCurve(right)),
                        Common = new ItemAndSerializedCurve<string>("-CommonCENTER-", new Classes.DataClasses.SerializableCurve(common)),
                        Right = new ItemAndSerializedCurve<string>(pairedOpening.Item2.OpeningInfo.OpeningUID, new Classes.DataClasses.SerializableCurve(left)),
                        GapWidth = PointUtils.GetDistance(CurveUtils.GetEndPoint(right, 0),
                                                            CurveUtils.GetEndPoint(left, 0),
                                                            frameVectors.LeftToRight,
                                                            0)
                    };

                    // Set only when both openings have sloped tops. It is cleared again below when
                    // the pair's trimmer cannot pass through the top for a header stud.
                    join.LeftAndRightOpeningsAreSlopedAndNotOneHeaderJoinHeadersInCenter =
                        pairedOpening.Item1.OpeningInfo.OpeningTopIsSloped(frameVectors) &&
                        pairedOpening.Item2.OpeningInfo.OpeningTopIsSloped(frameVectors);
                    if (join.LeftAndRightOpeningsAreSlopedAndNotOneHeaderJoinHeadersInCenter &&
                        OpeningOpeningJoinController.CanPassThroughTop(jUpdater.GetConfig(pairedOpening.Item1, pairedOpening.Item2, jOpening, takeConfigsFromOpenings: false).Trimmer, StudType.HeaderStud) == false)
                    {
                        //It is not need to split if casing cannot split 
                        join.LeftAndRightOpeningsAreSlopedAndNotOneHeaderJoinHeadersInCenter = false;

                    }

                    joins.Add(join);
                }


                // The outer right record mirrors the left one: the rightmost opening's right edge
                // in Left, sentinels in Common and Right, and the king offsets tagged on the
                // sentinel Right item. With a single pair, both side records come from the same
                // iteration.
                if (i == pairedOpenings.Count - 1) //add right ones
                {
                    CommonVerticalSegmentsBetweenJoinedOpenings jJoin = new CommonVerticalSegmentsBetweenJoinedOpenings()
                    {
                        Left = new ItemAndSerializedCurve<string>(pairedOpening.Item2.OpeningInfo.OpeningUID, new Classes.DataClasses.SerializableCurve(pairedOpening.Item2.OpeningInfo.GetRightCurveWithOpeningOffset(frameVectors, pairedOpening.Item2, true, true))),
                        Common = new ItemAndSerializedCurve<string>("-RIGHT_SIDE_OF_JOINED_OPENING-", null),
                        Right = new ItemAndSerializedCurve<string>("-RIGHT_SIDE_OF_JOINED_OPENING-", null),
                        GapWidth = 0
                    };

                    var kingPassTrough = jOpening.GetMostRightOpening().GetKingPassTrough(doc, Frame.FrameSide.Right, GLOBAL_SETTINGS.StandartHeaderStudType, jUpdater.Frame);
                    var kingPassTroughTopSupport = jOpening.GetMostRightOpening().GetKingPassTrough(doc, Frame.FrameSide.Right, StudType.TopSupportHeaderStud, jUpdater.Frame);

                    var manager = jOpening.GetMostRightKingManagerWhenKingsMightNotExist(doc, frame, frameHost);
                    kingPassTrough = FrameOpening.GetKingPassTrough(manager, doc, Frame.FrameSide.Right, GLOBAL_SETTINGS.StandartHeaderStudType, jUpdater.Frame);
                    kingPassTroughTopSupport = FrameOpening.GetKingPassTrough(manager, doc, Frame.FrameSide.Right, StudType.TopSupportHeaderStud, jUpdater.Frame);


                    jJoin.Right.AddTag("KING_OFFSET_FROM_TRIMMER_OR_OPENING_SIDE", kingPassTrough);
                    jJoin.Right.AddTag("KING_OFFSET_FROM_TRIMMER_OR_OPENING_SIDE_FOR_TOP_SUPPORT_HEADER", kingPassTroughTopSupport);

                    joins.Add(jJoin);
                }
            }

            return joins;
        }

        /// <summary>
        /// Measures, with sign along LeftToRight, from the start of the left opening's right edge
        /// to the start of the right opening's left edge. Zero or negative counts as touching or
        /// overlapping. The curves are built with the third argument false, unlike the
        /// config-driven calls in AnalyzeJoins.
        /// </summary>
        private static bool IsZeroGap(Tuple<FrameOpening, FrameOpening> pairedOpening, FrameVectors frameVectors, out Line left, out Line right)
        {
            right = pairedOpening.Item1.OpeningInfo.GetRightCurveWithOpeningOffset(frameVectors, pairedOpening.Item1, false, true);
            left = pairedOpening.Item2.OpeningInfo.GetLeftCurveWithOpeningOffset(frameVectors, pairedOpening.Item2, false, true);

            return PointUtils.GetDistanceInVerctorWithSign(CurveUtils.GetEndPoint(right, 0), CurveUtils.GetEndPoint(left, 0), frameVectors.LeftToRight).IsLessOrEqual(0);
        }

        /// <summary>
        /// Sorts opening, and return tuples. Left, Right from left. Right, Left from right
        /// </summary>
        private static List<Tuple<FrameOpening, FrameOpening>> PairOpenings(JoinedFrameOpening jOpening, FrameVectors frameVectors)
        {
            var pairedOpenings = new List<Tuple<FrameOpening, FrameOpening>>();
            // Replaces OpeningsInJoin on the joined opening with the sorted list, so callers see
            // the new order; the sort is given the reversed LeftToRight vector. Each pair is
            // (previous, next) in that order, and AnalyzeJoins treats Item1 as the left opening.
            jOpening.OpeningsInJoin = FrameOpeningUtils.SortFrameOpenings(jOpening.OpeningsInJoin, frameVectors.LeftToRight.Negate());

            for (int i = 1; i < jOpening.OpeningsInJoin.Count; i++)
            {
                pairedOpenings.Add(new Tuple<FrameOpening, FrameOpening>(jOpening.OpeningsInJoin[i - 1], jOpening.OpeningsInJoin[i]));
            }

            return pairedOpenings;
        }

    }
}
