/*
 * Adjusts a stud line against the blocking members and protection boxes of one gypsum board frame
 * member, then returns the line, changed or not. Modify is the entry point. Blocking T-join boxes
 * go through ModificationsByBlockingMember, which gathers intersection points into a
 * point-to-points dictionary through AddConvertablePoint and hands it to
 * LineModificationCalculator.SolidLineWithPointsRecalculator. Other members that are not opening
 * blocks, on frames with differing top vectors or curved walls, go through
 * ModificationsByFrameHostLeftTopVectorNotEqualsRightTopVector and FrameStandartStudCutting, which
 * cut the line at its first two protection box hits. When no rule applies, every path returns the
 * input line as passed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LanmeNo.Geometry;
using LanmeNo.Revit.Extentions.Calculate.Intersections;
using LanmeNo.Revit.FramingDimensioning.Utils;
using LanmeNo.Revit.FramingExtensions4D.Classes.Bounding;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Profile;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Studs;
using LanmeNo.Utilities;
using Autodesk.Revit.DB;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Studs
{
    using Utilities = LanmeNo.Revit.FramingDimensioning.Utils.Utilities;

    public static class StudLineModifier
    {
         /// <summary>
         /// Picks at most one modification path. Opening block members get the line back as passed.
         /// So do members that are neither blocking T-join boxes nor on a frame with differing top
         /// vectors or a curved wall.
         /// </summary>
         public static Line Modify(Line line, GypsumBoardFrameMember gypsumBoardFrameMember, FrameBoxes frameBoxes, WallFramingManager frameManager, Line originalLine = null)
        {
            if (gypsumBoardFrameMember.IsBlockingTjoinBox)
            {
                line = ModificationsByBlockingMember(line, gypsumBoardFrameMember, frameManager);
            }
            else if(!gypsumBoardFrameMember.IsOpeningBlock)
            {
                // Curved walls are routed here too, but the next method returns their line
                // untouched, so only straight walls with a downward top vector end up cut.
                if(frameManager.Frame.CommonWallFrameInfo.FrameHostProfile.LeftTopVectorNotEqualsRightTopVector ||
                frameManager.Frame.CommonWallFrameInfo.IsCurvedWall)
                {
                    line =
                         ModificationsByFrameHostLeftTopVectorNotEqualsRightTopVector(line,
                         gypsumBoardFrameMember, frameManager, originalLine);
                }
            }
            return line;
        }

        public static Line ModificationsByBlockingMember(Line line,
         GypsumBoardFrameMember gypsumBoardFrameMember, WallFramingManager frameManager)
        {
            List<XYZ[]> blockingMemberIntersectionPoints = PrepareIntersectionPointsByBlockingMember(gypsumBoardFrameMember, line);
            Dictionary<XYZ, List<XYZ>> points = new Dictionary<XYZ, List<XYZ>>();
            // With zero or one intersection pair, the line is returned unchanged, so a single hit
            // on a blocking member never trims a stud.
            if (blockingMemberIntersectionPoints.Count > 1)
            {
                Dictionary<bool, List<XYZ[]>> forConvertibility = new Dictionary<bool, List<XYZ[]>>();
                for (int i = 0; i < blockingMemberIntersectionPoints.Count; i++)
                {
                    // A pair whose first point passes IsConvertableToArc is stored under its
                    // second point. A pair whose first point fails goes only into
                    // forConvertibility, split by whether its second point passes.
                    if (ArcUtils.IsConvertableToArc(blockingMemberIntersectionPoints[i][0]))
                    {
                        if (Utilities.IsConvertibilityCorrect(blockingMemberIntersectionPoints[i][0], blockingMemberIntersectionPoints[i][1]))
                        {
                            // A key not yet present gets the first point. A key already present
                            // gains another value only when its second point also passes
                            // IsConvertableToArc.
                            if (!points.ContainsKey(blockingMemberIntersectionPoints[i][1]))
                            {
                                AddConvertablePoint(points, blockingMemberIntersectionPoints[i][1], blockingMemberIntersectionPoints[i][0]);
                            }
                            else if (ArcUtils.IsConvertableToArc(blockingMemberIntersectionPoints[i][1]))
                            {
                                AddConvertablePoint(points, blockingMemberIntersectionPoints[i][1], blockingMemberIntersectionPoints[i][0]);
                            }
                        }
                        else
                        {
                            // When IsConvertibilityCorrect fails, the key is the vector sum of the
                            // two points rather than the second point itself, and the first point
                            // is the value.
                            AddConvertablePoint(points, blockingMemberIntersectionPoints[i][1].Add(blockingMemberIntersectionPoints[i][0]), blockingMemberIntersectionPoints[i][0]);
                        }
                    }
                    else
                    {
                        forConvertibility.AddValue(ArcUtils.IsConvertableToArc(blockingMemberIntersectionPoints[i][1]), blockingMemberIntersectionPoints[i]);
                    }
                }
                // Pairs whose first point failed but whose second passed are added in reverse,
                // keyed by the first point, and only if that key is not taken yet. Pairs failing
                // both checks are dropped.
                if(forConvertibility.ContainsKey(true))
                {
                    for (int i = 0; i < forConvertibility[true].Count(); i++)
                    {
                        if (!points.ContainsKey(forConvertibility[true][i][0]))
                        {
                            AddConvertablePoint(points, forConvertibility[true][i][0], forConvertibility[true][i][1]);
                        }
                    }
                }
                StudBoxDbBlockItem blockBox = frameManager.Frame.MiddleStudManager.Spacer.GetStudBlockItem();
                XYZ[] middleStudIntersectionPoints = LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Studs.StudLinesFactory.FrameStudsCreationBoxes(frameManager).StudMiddleBoxes.GetIntersectionSolidLinePoints(line);
                // The middle stud boxes add one more entry only when they cut the line in exactly
                // two points and the first of those points passes IsConvertableToArc and lies on
                // the line.
                if(middleStudIntersectionPoints.Count() == 2
                    &&  (ArcUtils.IsConvertableToArc(middleStudIntersectionPoints[0])
                    && GeometryCalculationUtils.IsPointOnLine(line, middleStudIntersectionPoints[0])))
                {
                    if(LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Studs.StudLinesFactory.FrameStudsCreationBoxes(frameManager).StudMiddleBoxes.Count() == 2 )
                    {
                        if (ArcUtils.IsConvertableToArc(middleStudIntersectionPoints[0]))
                        {
                            AddConvertablePoint(points, middleStudIntersectionPoints[0], middleStudIntersectionPoints[1]);
                        }
                        else if (ArcUtils.IsConvertableToArc(middleStudIntersectionPoints[1]))
                        {
                            AddConvertablePoint(points, middleStudIntersectionPoints[1], middleStudIntersectionPoints[0]);
                        }
                    }
                    else if(LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Studs.StudLinesFactory.FrameStudsCreationBoxes(frameManager).StudMiddleBoxes.Count() == 1)
                    {
                        // With a single middle stud box, the two cut points are replaced by the
                        // line's own end points, so the added entry spans the whole line from
                        // start to end.
                        middleStudIntersectionPoints[1] = line.GetEndPoint(1);
                        middleStudIntersectionPoints[0] = line.GetEndPoint(0);
                        AddConvertablePoint(points, middleStudIntersectionPoints[0], middleStudIntersectionPoints[1]);
                    }
                }
                return LineModificationCalculator.SolidLineWithPointsRecalculator(line, points);
            }
            return line;
        }
        public static List<XYZ[]> PrepareIntersectionPointsByBlockingMember(GypsumBoardFrameMember gypsumBoardFrameMember, Line line)
        {
            List<XYZ[]> blockingMemberIntersectionPoints;
            blockingMemberIntersectionPoints = gypsumBoardFrameMember.BlockingMember.
                 GetIntersectionSolidLinePoints(line, gypsumBoardFrameMember.GetOpeningMemberIntersectionsPoints(line),
                     gypsumBoardFrameMember.GetOpeningMemberByIntersectionLimitPointsIntersects(line));
            return blockingMemberIntersectionPoints;
        }
        /// <summary>
        /// Acts as a multi-map insert: a new key gets a one-item list, and an existing key gets the
        /// value appended, so values stay in call order. For example, two calls with key A and
        /// values B then C leave A mapped to [B, C].
        /// </summary>
        public static void AddConvertablePoint(Dictionary<XYZ, List<XYZ>> points,  XYZ point
            , XYZ convertablePar)
        {
            if(points.ContainsKey(point))
            {
                points[point].Add(convertablePar);
            }else
            {
                points.Add(point, new List<XYZ> { convertablePar });
            }
        }

        public static Line ModificationsByFrameHostLeftTopVectorNotEqualsRightTopVector(Line line,
         GypsumBoardFrameMember gypsumBoardFrameMember, WallFramingManager frameManager, Line originalLine = null)
        {
            // On a curved wall the condition is false without looking at the vectors. Otherwise
            // the line is cut only when the left or right top vector is almost equal to the global
            // downward Z vector.
            if (frameManager.Frame.CommonWallFrameInfo.IsCurvedWall ? false :
            (frameManager.Frame.CommonWallFrameInfo.LeftTopVector.IsAlmostEqualToByComponents(-XYZUtils.Global.ZVector) ||
            frameManager.Frame.CommonWallFrameInfo.RightTopVector.IsAlmostEqualToByComponents(-XYZUtils.Global.ZVector)))
            {
                line = FrameStandartStudCutting(line, gypsumBoardFrameMember, frameManager);
            }
            return line;
        }

        public static Line FrameStandartStudCutting(Line line,
         GypsumBoardFrameMember gypsumBoardFrameMember, WallFramingManager frameManager)
        {
            List<XYZ> intersectPoints;
            // On an IsNothingWallXType frame, an X-type line whose point on the line falls in a
            // T-join gap box, as FrameStudXWithTjoinGapBox reports, is left whole.
            if(frameManager.Frame.IsNothingWallXType && line.IsXLine() && frameManager.Frame.TJoinsManger.FrameStudXWithTjoinGapBox(line.GetPointOnTheLine()))
            {
                return line;
            }
            gypsumBoardFrameMember.ProtectionSolidBoxes.GetIntersectionSolidLinePoints(line, out intersectPoints);
            // Fewer than two protection hits leave the line alone. Otherwise only the first two
            // hits are used for the cut, whatever hits follow them.
            if (intersectPoints.Count > 1)
            {
                line = LineModificationCalculator.SolidLineByPointsRecalculator(line, intersectPoints[0], intersectPoints[1], true);
            }
            return line;
        }
    }
}
