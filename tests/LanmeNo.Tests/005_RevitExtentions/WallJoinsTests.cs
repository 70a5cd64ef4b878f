/*
 * Tests wall joins. WallConnections classifies what meets a wall at one of its ends,
 * WallJoinsPersistance stores per-end join data on a wall, and WallJoinsManager opens joins and
 * shortens walls. Joins are recorded by appending a wall to the location curve's ElementsAtJoin
 * array for an end index, one direction per call. Private members of WallJoinsManager are reached
 * by reflection, so renaming them breaks these tests. Each test gets its own document.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Autodesk.Revit.DB;
using LanmeNo.ElementUtils.WallUtils;
using LanmeNo.Revit.Extentions.BID.WallJoins;
using LanmeNo.Revit.Extentions.BID.WallJoins.Configuration;
using LanmeNo.Revit.Extentions.BID.WallJoins.Enums;
using LanmeNo.Utilities.SerializationUtils;
using Xunit;

namespace LanmeNo.Tests.RevitExtentions
{
    public class WallJoinsTests
    {
        private readonly Document _doc = new Document("Wall joins");

        private Wall AddWall(XYZ start, XYZ end)
        {
            var wall = _doc.AddElement(new Wall { Category = Category.GetCategory(_doc, BuiltInCategory.OST_Walls) });
            wall.Location = new LocationCurve(Line.CreateBound(start, end));
            return wall;
        }

        /// <summary>
        /// Records the join from wall's side only. A mutual join needs a second call with the walls
        /// swapped.
        /// </summary>
        private static void Join(Wall wall, WallEndType end, Wall other) => ((LocationCurve)wall.Location).get_ElementsAtJoin((int)end).Append(other);

        [Fact]
        public void A_wall_joined_back_at_one_of_its_ends_meets_end_to_end_one_that_is_not_makes_a_T_and_each_joint_is_listed_once()
        {
            // a runs along X from 0 to 10, b rises from a's end, and c ends at (5,0,0), the middle
            // of a.
            var a = AddWall(new XYZ(0, 0, 0), new XYZ(10, 0, 0));
            var b = AddWall(new XYZ(10, 0, 0), new XYZ(10, 10, 0));
            var c = AddWall(new XYZ(5, -5, 0), new XYZ(5, 0, 0));
            // a and b list each other, while c lists a but a does not list c.
            Join(a, WallEndType.End, b);
            Join(b, WallEndType.Start, a);
            Join(c, WallEndType.End, a);

            // At a's end the join is mutual, so it is EndToEnd, meeting b's Start.
            var atEnd = Assert.Single(WallConnections.InvestigateWallsConnectionsOneEnd(a, WallEndType.End));
            Assert.Equal(WallConnectionType.EndToEnd, atEnd.ConnectionType);
            Assert.Equal(WallEndType.Start, atEnd.Wall1EndType);
            // a does not list c back, so c's end forms a T on a, at a's middle.
            var tJoint = Assert.Single(WallConnections.InvestigateWallsConnectionsOneEnd(c, WallEndType.End));
            Assert.Equal(WallConnectionType.TType, tJoint.ConnectionType);
            Assert.Equal(WallEndType.Midlle, tJoint.Wall1EndType);
            // No joins are kept for a's middle.
            Assert.Empty(WallConnections.InvestigateWallsConnectionsOneEnd(a, WallEndType.Midlle));

            // a and b record their joint twice, but it is counted once. Together with c's T this
            // gives 2 joints.
            var all = WallConnections.InvestigateWallsConnections22(a, new List<Wall> { a, b, c });
            Assert.Equal(2, all.Count);
        }

        [Fact]
        public void A_walls_end_information_is_kept_on_it_and_a_shortened_end_knows_when_the_end_it_joins_was_shortened_too()
        {
            var a = AddWall(new XYZ(0, 0, 0), new XYZ(10, 0, 0));
            var b = AddWall(new XYZ(10, 0, 0), new XYZ(10, 10, 0));
            // A wall starts with no stored join information.
            Assert.Null(WallJoinsPersistance.GetWallJoinInformation(a));

            var aEnd = new WallEndInformation(new XYZ(10, 0, 0), WallEndType.End, true, false, 0.1);
            // The same joining wall is added twice, yet JoinsTo holds one entry, so duplicates are
            // ignored.
            aEnd.AddJoiningWall(new IdWallEndType(b.Id, WallEndType.Start));
            aEnd.AddJoiningWall(new IdWallEndType(b.Id, WallEndType.Start));
            var aEnds = new WallEnds(a) { wallEnds = new SerializableDictionary<WallEndType, WallEndInformation> { [WallEndType.End] = aEnd } };
            WallJoinsPersistance.SetWallJoinInformation(a, aEnds);
            var bEnd = new WallEndInformation(new XYZ(10, 0, 0), WallEndType.Start, false, true, 0);
            WallJoinsPersistance.SetWallJoinInformation(b, new WallEnds(b) { wallEnds = new SerializableDictionary<WallEndType, WallEndInformation> { [WallEndType.Start] = bEnd } });

            WallEndInformation kept = WallJoinsPersistance.GetWallJoinInformation(a).wallEnds[WallEndType.End];
            Assert.Equal(10, kept.OrgXYZ.X);
            Assert.Equal(0.1, kept.GapDistance);
            Assert.Equal(b.Id.Value, Assert.Single(kept.JoinsTo).IdValue);
            // False while b's stored Start end is not shortened.
            Assert.False(kept.IsShorthenedAndConnectingShorthenedToo(_doc));

            bEnd.Shortened = true;
            // Storing b again with Shortened set turns the answer to true on the already-read
            // object. This shows the check reads b's stored data from the document when it is
            // called.
            WallJoinsPersistance.SetWallJoinInformation(b, new WallEnds(b) { wallEnds = new SerializableDictionary<WallEndType, WallEndInformation> { [WallEndType.Start] = bEnd } });
            Assert.True(kept.IsShorthenedAndConnectingShorthenedToo(_doc));
        }

        [Fact]
        public void Disallowing_joins_at_the_end_points_of_several_selected_walls_opens_each_joint_once_keeping_the_original_ends()
        {
            // Every wall gets the same type, one unit wide.
            var type = _doc.AddElement(new WallType { Name = "Stud", Width = 1 });
            var a = AddWall(new XYZ(0, 0, 0), new XYZ(10, 0, 0));
            // b runs from (10,10,0) down to (10,0,0), so its End meets a's End. c's End meets x's
            // Start at (10,20,0).
            var b = AddWall(new XYZ(10, 10, 0), new XYZ(10, 0, 0));
            var c = AddWall(new XYZ(0, 20, 0), new XYZ(10, 20, 0));
            var x = AddWall(new XYZ(10, 20, 0), new XYZ(10, 30, 0));
            foreach (var wall in new[] { a, b, c, x })
                wall.ChangeTypeId(type.Id);
            Join(a, WallEndType.End, b);
            Join(b, WallEndType.End, a);
            Join(c, WallEndType.End, x);
            Join(x, WallEndType.Start, c);

            // Only a, b and c are selected; x is not. Ends are shortened at their end points.
            typeof(WallJoinsManager).GetMethod("DisallowWallJoinsToSelected", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(new WallJoinsManager(null), new object[] { new List<Wall> { a, b, c }, null, 0.0, WallShorteningType.AtEndPoint, false });

            WallEndInformation aEnd = WallJoinsPersistance.GetWallJoinInformation(a)?.wallEnds[WallEndType.End];
            WallEndInformation bEnd = WallJoinsPersistance.GetWallJoinInformation(b)?.wallEnds[WallEndType.End];
            // Exactly one of a's and b's ends is shortened, so their shared joint is opened once.
            // The later reads of OrgXYZ require both ends to be stored.
            Assert.NotEqual(aEnd?.Shortened, bEnd?.Shortened);
            Assert.True(aEnd.OrgXYZ.IsAlmostEqualTo(new XYZ(10, 0, 0)));
            Assert.True(bEnd.OrgXYZ.IsAlmostEqualTo(new XYZ(10, 0, 0)));
            // c's end is shortened even though x, the wall it meets, was not selected.
            Assert.True(WallJoinsPersistance.GetWallJoinInformation(c).wallEnds[WallEndType.End].Shortened);
        }

        [Fact]
        public void Shortening_the_stem_of_a_T_whose_type_forbids_unjoining_leaves_the_wall_and_its_join_data_alone()
        {
            var type = _doc.AddElement(new WallType { Name = "Fixed", Width = 1 });
            var a = AddWall(new XYZ(0, 0, 0), new XYZ(10, 0, 0));
            var c = AddWall(new XYZ(5, -5, 0), new XYZ(5, 0, 0));
            a.ChangeTypeId(type.Id);
            c.ChangeTypeId(type.Id);
            Join(c, WallEndType.End, a);
            // Gives a an exterior face at y 0.5 and an interior face at y -0.5, matching the width
            // of 1.
            foreach (var (side, y) in new[] { ("Exterior", 0.5), ("Interior", -0.5) })
                HostObjectUtils.SetFaces(a, side, new List<Reference> { new Reference(a) { GeometryObject = new PlanarFace(new XYZ(0, y, 0), XYZ.BasisX, XYZ.BasisZ, new List<IEnumerable<Edge>>()) } });
            var manager = new WallJoinsManager(null);
            // The "Fixed" type is configured to forbid unjoining.
            typeof(WallJoinsManager).GetField("_wallTypesConfig", BindingFlags.NonPublic | BindingFlags.Instance)
                .SetValue(manager, new WallTypesXmlInformation { WallTypes = { new WallTypeJoinsInformation { TypeName = "Fixed", UnjoinAllowed = false } } });

            // Asks for c's End to be shortened by 0.1 at its T with a.
            manager.DisallowWallJoinsToOneEnd(c, 0.1, WallShorteningType.ShorthenOneEnd, WallEndType.End);

            // The end stays at (5,0,0) and no join data is stored for c.
            Assert.True(((LocationCurve)c.Location).Curve.GetEndPoint(1).IsAlmostEqualTo(new XYZ(5, 0, 0)));
            Assert.Null(WallJoinsPersistance.GetWallJoinInformation(c));
        }
    }
}
