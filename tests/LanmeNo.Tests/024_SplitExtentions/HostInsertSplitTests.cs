/*
 * Tests HostObjectInsertUtils, which places split points along a host's location line around
 * inserts such as doors, windows and openings. Each HostInsert has a location line, a category, a
 * split distance, flags for whether each end is its own, a proper-width flag and a splitting type.
 * The tests cover cutting overlapping inserts into pieces and finding the insert a point falls on.
 * They also cover moving a point beside an insert, dropping points whose gap reaches an insert,
 * computing split points around one insert given its neighbours and the wall line, and building
 * inserts from opening outlines and settings.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using LanmeNo.GeometryAnalyzer.DataClasses;
using LanmeNo.Revit.Extentions.ExplodeWall;
using LanmeNo.SplitExtentions.Enums;
using LanmeNo.SplitExtentions.Models;
using LanmeNo.SplitExtentions.Persistance;
using LanmeNo.SplitExtentions.Utilities;
using Xunit;

namespace LanmeNo.Tests.SplitExtentions
{
    public class HostInsertSplitTests
    {
        /// <summary>
        /// The wall runs along X from 0 to 20, so its ends limit the split points placed near 0 and
        /// 20.
        /// </summary>
        private static readonly Line WallLine = Line.CreateBound(XYZ.Zero, new XYZ(20, 0, 0));

        /// <summary>
        /// By default an insert has split distance 0.5, both ends its own, proper width and
        /// splitting around it; the Guid is empty and the line runs from the from value to the to
        /// value along X at y = 0.
        /// </summary>
        private static HostInsert Insert(double from, double to, InsertCategory category, double distance = 0.5, bool properWidth = true,
            InsertSplittingType splitting = InsertSplittingType.Arround) =>
            new HostInsert("", Line.CreateBound(new XYZ(from, 0, 0), new XYZ(to, 0, 0)), category, distance, true, true, properWidth, splitting);

        /// <summary>
        /// Reads the start and end X in the line's own direction, so a line running toward negative
        /// X gives a descending pair.
        /// </summary>
        private static (double, double) Span(HostInsert insert) => (insert.LocationLine.GetEndPoint(0).X, insert.LocationLine.GetEndPoint(1).X);

        [Fact]
        public void Overlapping_inserts_split_into_their_own_pieces_and_a_shared_one()
        {
            // The door spans 3 to 6 and the window 1 to 4; their overlap from 3 to 4 becomes a
            // piece of its own, and the parts outside it keep their insert's category.
            var pieces = HostObjectInsertUtils.GetHostInsertSplitedByIntersections(new List<HostInsert> { Insert(3, 6, InsertCategory.Door), Insert(1, 4, InsertCategory.Window) });

            Assert.Equal(new[] { (1.0, 3.0), (3.0, 4.0), (4.0, 6.0) }, pieces.Select(Span));
            Assert.Equal(new[] { InsertCategory.Window, InsertCategory.Mixed, InsertCategory.Door }, pieces.Select(p => p.Category));
            // Only the ends that are the inserts' own stay original; the shared piece is not split around.
            Assert.Equal(new[] { (true, false), (false, false), (false, true) }, pieces.Select(p => (p.IsLeftSideOriginal, p.IsRightSideOriginal)));
            Assert.Equal((0.0, InsertSplittingType.DoNotSplit, false), (pieces[1].SplitDistance, pieces[1].SplittingType, pieces[1].IsProperWidth));
        }

        [Fact]
        public void Overlapping_inserts_on_a_wall_running_toward_negative_x_split_at_their_own_ends()
        {
            // The ends come in descending X, so the pieces are sorted by their first X,
            // descending, before the comparison; the order in which they are returned is not
            // checked.
            var pieces = HostObjectInsertUtils.GetHostInsertSplitedByIntersections(new List<HostInsert> { Insert(-3, -6, InsertCategory.Door), Insert(-1, -4, InsertCategory.Window) });

            Assert.Equal(new[] { (-1.0, -3.0), (-3.0, -4.0), (-4.0, -6.0) }, pieces.Select(Span).OrderByDescending(s => s.Item1));
        }

        [Fact]
        public void Inserts_of_one_category_share_their_overlap_as_that_category()
        {
            // The window at 10 to 12 overlaps nothing and comes back whole; the overlap from 3 to
            // 4 of the two windows stays Window and keeps their split settings, unlike the Mixed
            // piece made by differing categories.
            var pieces = HostObjectInsertUtils.GetHostInsertSplitedByIntersections(new List<HostInsert> { Insert(1, 4, InsertCategory.Window), Insert(3, 6, InsertCategory.Window), Insert(10, 12, InsertCategory.Window) });

            Assert.Equal(new[] { (1.0, 3.0), (3.0, 4.0), (4.0, 6.0), (10.0, 12.0) }, pieces.Select(Span).OrderBy(s => s.Item1));
            var shared = pieces.Single(p => Span(p) == (3.0, 4.0));
            Assert.Equal((InsertCategory.Window, 0.5, InsertSplittingType.Arround, true), (shared.Category, shared.SplitDistance, shared.SplittingType, shared.IsProperWidth));
        }

        [Fact]
        public void A_split_point_on_an_insert_is_found_in_its_reach_and_moves_beside_it()
        {
            var inserts = new List<HostInsert> { Insert(8, 10, InsertCategory.Window), Insert(14, 15, InsertCategory.Door) };
            // Orders points by their position along +X, the wall direction passed to the calls
            // below.
            var comparer = new LanmeNo.Geometry.Comparers.XYZ_ByDirectionComparer(XYZ.BasisX);
            int last = 0;

            // The reach of an insert runs its split distance past each end: 7.6 is in the window's.
            Assert.Same(inserts[0], HostObjectInsertUtils.GetIntersectingHostInsert(inserts, ref last, new XYZ(7.6, 0, 0), comparer, XYZ.BasisX, XYZ.Zero, new XYZ(20, 0, 0)));
            Assert.Same(inserts[1], HostObjectInsertUtils.GetIntersectingHostInsert(inserts, ref last, new XYZ(14.5, 0, 0), comparer, XYZ.BasisX, XYZ.Zero, new XYZ(20, 0, 0)));
            Assert.Equal(1, last);
            // last was set to 1 by the door found above; 12 is 1.5 past the window's reach at 10.5
            // and 1.5 short of the door's at 13.5, so no insert is found.
            Assert.Null(HostObjectInsertUtils.GetIntersectingHostInsert(inserts, ref last, new XYZ(12, 0, 0), comparer, XYZ.BasisX, XYZ.Zero, new XYZ(20, 0, 0)));

            // A point inside an insert moves past the nearer end by the split distance; 9 is 1
            // from both ends and goes to 8 - 0.5 = 7.5, while 9.5 is nearer 10 and goes to 10.5.
            Assert.Equal(7.5, HostObjectInsertUtils.GetModifiedPointByHostInsert(new XYZ(9, 0, 0), inserts[0], XYZ.BasisX).X, 9);
            Assert.Equal(10.5, HostObjectInsertUtils.GetModifiedPointByHostInsert(new XYZ(9.5, 0, 0), inserts[0], XYZ.BasisX).X, 9);
            // An end cut off where inserts overlap is not the insert's own: no point is put beside it.
            var cut = new HostInsert("", inserts[0].LocationLine, InsertCategory.Window, 0.5, false, true, true, InsertSplittingType.Arround);
            Assert.Null(HostObjectInsertUtils.GetModifiedPointByHostInsert(new XYZ(9, 0, 0), cut, XYZ.BasisX));
            // Index 0 makes the window the current insert; 13.7 falls inside the reach of its
            // neighbour, the door, which starts at 14 - 0.5 = 13.5.
            Assert.True(HostObjectInsertUtils.DoesPointIntersectWithNeighbourHostInsert(new XYZ(13.7, 0, 0), 0, inserts, XYZ.BasisX, comparer));
        }

        [Fact]
        public void A_split_point_whose_gap_reaches_an_insert_goes()
        {
            var window = new List<HostInsert> { Insert(8, 10, InsertCategory.Window) };
            // A gap of 0.4 is centred on the point, 0.2 each way: 5 covers 4.8 to 5.2 and stays,
            // while 7.9 covers 7.7 to 8.1, which reaches into the window at 8 to 10, so it goes.
            Assert.Equal(new[] { 5.0 }, HostObjectInsertUtils.GetPointsWhichGapDontIntersectAnyInsert(new List<XYZ> { new(5, 0, 0), new(7.9, 0, 0) }, 0.4, window, XYZ.BasisX).Select(p => p.X));
            // A gap that only touches an insert's end is clear, unless the insert is an opening cut in the profile.
            Assert.Single(HostObjectInsertUtils.GetPointsWhichGapDontIntersectAnyInsert(new List<XYZ> { new(7.8, 0, 0) }, 0.4, window, XYZ.BasisX));
            Assert.Empty(HostObjectInsertUtils.GetPointsWhichGapDontIntersectAnyInsert(new List<XYZ> { new(7.8, 0, 0) }, 0.4, new List<HostInsert> { Insert(8, 10, InsertCategory.ProfileOpening) }, XYZ.BasisX));
            Assert.True(HostObjectInsertUtils.IsGapAroundAnyInsertLocation(new XYZ(8.9, 0, 0), 0.4, window));
            Assert.False(HostObjectInsertUtils.IsGapAroundAnyInsertLocation(new XYZ(8.9, 0, 0), 0, window));
        }

        [Fact]
        public void Split_points_around_an_insert_keep_its_distance_unless_the_wall_end_or_a_neighbour_is_too_near()
        {
            // No neighbours are passed, so the points fall at 8 - 0.5 = 7.5 and 10 + 0.5 = 10.5.
            Assert.Equal(new[] { 7.5, 10.5 }, HostObjectInsertUtils.GetSplitPointsAroundHostInsert(Insert(8, 10, InsertCategory.Window), null, null, WallLine).Select(p => p.X));
            // The left point would fall at 0.2 - 0.5 = -0.3, before the wall's start at 0, so only
            // 2 + 0.5 = 2.5 is kept.
            Assert.Equal(new[] { 2.5 }, HostObjectInsertUtils.GetSplitPointsAroundHostInsert(Insert(0.2, 2, InsertCategory.Window), null, null, WallLine).Select(p => p.X));
            // An insert without proper width, or one split through instead of around, gets no
            // points at all.
            Assert.Empty(HostObjectInsertUtils.GetSplitPointsAroundHostInsert(Insert(8, 10, InsertCategory.Window, properWidth: false), null, null, WallLine));
            Assert.Empty(HostObjectInsertUtils.GetSplitPointsAroundHostInsert(Insert(8, 10, InsertCategory.Window, splitting: InsertSplittingType.Throught), null, null, WallLine));

            // Neighbours 0.6 apart leave no room for both distances of 0.5: neither side is split there.
            var sides = HostObjectInsertUtils.GetSplitPointsAroundHostInsertWithSideNames(Insert(8, 10, InsertCategory.Window), Insert(4, 7.4, InsertCategory.Door), Insert(13, 14, InsertCategory.Door), WallLine);
            Assert.Null(sides.LeftPoint);
            // The right neighbour at 13 leaves room: 10.5 is 2.5 before it, so the right point
            // stays and is tagged FrameSide.Right.
            Assert.Equal((10.5, FrameSide.Right), (sides.RightPoint.Point.X, sides.RightPoint.FrameSide));
        }

        [Fact]
        public void An_opening_takes_the_distance_and_minimal_width_of_its_category()
        {
            var doc = new Document();
            // The door spans 4 to 5.5, which is 1.5 wide and below its minimum of 2, so it lacks
            // proper width; the generic opening is 1 wide, at least 0.5, so it has proper width;
            // each insert takes its category's split distance.
            var settings = new SplitByElementsSettings { DoorSplitDistance = 0.3, MinSplittingDoorWidth = 2, GenericSplitDistance = 0.1, MinSplittingGenericWidth = 0.5 };
            var projection = Line.CreateBound(XYZ.Zero, new XYZ(20, 0, 0));
            // The category ids the split takes for doors (-2000023); anything else counts as generic.
            OpeningInformation Opening(long categoryId, double from, double to) => new OpeningInformation
            {
                Guid = categoryId.ToString(),
                Category = Category.GetCategory(doc, (BuiltInCategory)categoryId),
                OpeningOutline = new Outline(new XYZ(from, -1, 0), new XYZ(to, 1, 7))
            };

            // Each insert takes its span from the outline's X extent along the projection line and
            // its Guid from the opening, which here is the category id as text.
            var inserts = HostObjectInsertUtils.GetHostInserts(new List<OpeningInformation> { Opening(-2000023, 4, 5.5), Opening((long)BuiltInCategory.OST_GenericModel, 8, 9) }, settings, projection);

            Assert.Equal(new[] { (InsertCategory.Door, 0.3, false), (InsertCategory.Generic, 0.1, true) }, inserts.Select(i => (i.Category, i.SplitDistance, i.IsProperWidth)));
            Assert.Equal(new[] { (4.0, 5.5), (8.0, 9.0) }, inserts.Select(Span));
            Assert.Equal("-2000023", inserts[0].Guid);
        }
    }
}
