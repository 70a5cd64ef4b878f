/*
 * Checks the coping of structural framing. Beams are added as family instances 0.5 wide and 1
 * high, coping commands run on them, and the tests read back the start and end extensions, the cut
 * back and each beam's list of copes. The coping commands find the selection through a static
 * _uiApp field, so a test sets that field before calling them. Other tests check the core
 * geometry: the cut distance for angled and sloped members, which elements count as beams or
 * columns, how members meeting at a hub are ordered by angle, and how the command core picks its
 * command from an action name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;
using LanmeNo.Geometry;
using LanmeNo.Revit.SortAndCope.Classes;
using LanmeNo.Revit.SortAndCope.ExternalCommands;
using Xunit;
using CopeCore = LanmeNo.Revit.SortAndCope.Core.Core;

namespace LanmeNo.Tests.SortAndCope
{
    public class SortAndCopeTests
    {
        /// <summary>
        /// A new document for each test, since xUnit makes a fresh test class instance per test.
        /// </summary>
        private readonly Document _doc = new Document("Framing");

        // A structural framing beam on the stand-in, 0.5 wide and 1 high, with its extension and cut back parameters.
        private FamilyInstance Beam(XYZ start, XYZ end, StructuralType type = StructuralType.Beam)
        {
            var beam = _doc.AddElement(new FamilyInstance { Location = new LocationCurve(Line.CreateBound(start, end)), StructuralType = type });
            beam.Category = Category.GetCategory(_doc, BuiltInCategory.OST_StructuralFraming);
            Length(beam, "b").Set(0.5);
            Length(beam, "h").Set(1.0);
            // The extension and cut back parameters are added without a value, for the coping to
            // write into.
            Length(beam, "Start Extension", BuiltInParameter.START_EXTENSION);
            Length(beam, "End Extension", BuiltInParameter.END_EXTENSION);
            Length(beam, "Cut Back", BuiltInParameter.CUT_BACK_OFFSET);
            return beam;
        }

        /// <summary>
        /// Parameters read by name, such as b and h, keep the INVALID default id. The ones read
        /// back through get_Parameter are given their built-in id.
        /// </summary>
        private static Parameter Length(Element e, string name, BuiltInParameter id = BuiltInParameter.INVALID) =>
            e.AddParameter(new Parameter(new InternalDefinition(name, SpecTypeId.Length, id), StorageType.Double));

        /// <summary>
        /// Cut back is rounded to 9 places so that the tuple compare with 0.1 holds despite float
        /// noise.
        /// </summary>
        private static (double start, double end, double cutBack) Extensions(FamilyInstance beam) =>
            (beam.get_Parameter(BuiltInParameter.START_EXTENSION).AsDouble(), beam.get_Parameter(BuiltInParameter.END_EXTENSION).AsDouble(),
             Math.Round(beam.get_Parameter(BuiltInParameter.CUT_BACK_OFFSET).AsDouble(), 9));

        private UIApplication Select(params Element[] elements)
        {
            var uiDoc = new UIDocument(_doc);
            // The command reads this selection through the static _uiApp field it is handed.
            uiDoc.Selection.SetElementIds(elements.Select(e => e.Id).ToList());
            return new UIApplication { ActiveUIDocument = uiDoc };
        }

        [Fact]
        public void Members_ending_on_a_main_beam_are_extended_into_it_and_coped_by_it()
        {
            var main = Beam(XYZ.Zero, new XYZ(0, 20, 0));
            // The main beam runs along Y at x = 0. The first member ends on it at y = 5, the
            // second starts on it at y = 10, and the third leaves it at y = 12 along (5, 5√3),
            // which is 30 degrees from Y. The last crosses it at y = 15 with neither end on it.
            var endingOnIt = Beam(new XYZ(-10, 5, 0), new XYZ(0, 5, 0));
            var startingOnIt = Beam(new XYZ(0, 10, 0), new XYZ(10, 10, 0));
            var atThirtyDegrees = Beam(new XYZ(0, 12, 0), new XYZ(5, 12 + 5 * Math.Sqrt(3), 0));
            var crossingIt = Beam(new XYZ(-5, 15, 0), new XYZ(5, 15, 0));
            ExternalCommandCopingAlong._uiApp = Select(main);

            using (var t = new Transaction(_doc, "Cope along"))
            {
                t.Start();
                // The 0.1 passed here comes back as each coped member's cut back.
                ExternalCommandCopingAlong.MakeCoping(main, 0.1);
                t.Commit();
            }

            // Square to the main beam a member reaches half the main beam's width into it.
            Assert.Equal((0, 0.25, 0.1), Extensions(endingOnIt));
            Assert.Equal((0.25, 0, 0.1), Extensions(startingOnIt));
            // At 30 degrees to the main beam: 0.25 / sin 30 + 0.5 / 2 / tan 30.
            Assert.Equal(0.25 / Math.Sin(Math.PI / 6) + 0.25 / Math.Tan(Math.PI / 6), Extensions(atThirtyDegrees).start, 9);
            // Each member that ends on the main beam gets exactly one cope, from the main beam.
            // The crossing member and the main beam itself get none.
            Assert.All(new[] { endingOnIt, startingOnIt, atThirtyDegrees }, b => Assert.Equal(main.Id, Assert.Single(b.GetCopingIds())));
            Assert.Empty(crossingIt.GetCopingIds());
            Assert.Empty(main.GetCopingIds());
        }

        [Fact]
        public void Uncoping_along_a_main_beam_removes_every_cope_of_the_members_ending_on_it()
        {
            var main = Beam(XYZ.Zero, new XYZ(0, 20, 0));
            var other = Beam(new XYZ(-10, 0, 0), new XYZ(-10, 20, 0));
            var joist = Beam(new XYZ(-10, 5, 0), new XYZ(0, 5, 0));
            var crossing = Beam(new XYZ(-5, 15, 0), new XYZ(5, 15, 0));
            // The joist is coped by both beams, and the crossing member by the main beam.
            joist.AddCoping(main);
            joist.AddCoping(other);
            crossing.AddCoping(main);

            // The joist ends on the main beam, so all its copes go, even the one to the other
            // beam. The crossing beam doesn't end on it and keeps its cope.
            ExternalCommandCopingAlong.UnCope(_doc, main, 0);

            Assert.Empty(joist.GetCopingIds());
            Assert.Single(crossing.GetCopingIds());
        }

        [Fact]
        public void A_member_between_two_main_beams_reaches_half_of_each_main_beams_own_width_into_it()
        {
            var main1 = Beam(XYZ.Zero, new XYZ(0, 20, 0));
            var main2 = Beam(new XYZ(10, 0, 0), new XYZ(10, 20, 0));
            // Main beams of width 0.5 and 0.8 have half widths of 0.25 and 0.4.
            main2.LookupParameter("b").Set(0.8);
            var member = Beam(new XYZ(0, 5, 0), new XYZ(10, 5, 0));
            ExternalCommandCopingBetween._uiApp = Select(main1, main2);

            using (var t = new Transaction(_doc, "Cope between"))
            {
                t.Start();
                ExternalCommandCopingBetween.MakeCoping(main1, main2, 0.1);
                t.Commit();
            }

            // Both ends meet parallel main beams at the same angle, so they differ only by the main beams' half widths.
            var (start, end, _) = Extensions(member);
            Assert.Equal(0.4 - 0.25, end - start, 9);
        }

        [Fact]
        public void Selected_beams_are_coped_where_they_end_on_others()
        {
            var main = Beam(XYZ.Zero, new XYZ(0, 20, 0));
            var joist = Beam(new XYZ(-10, 5, 0), new XYZ(0, 5, 0));
            var beams = new List<FamilyInstance> { main, joist };

            // Called once per beam with the shared list. The joist ends on the main beam, so it is
            // coped by it and reaches 0.25, half the main beam's 0.5 width, past its end. The main
            // beam ends on nothing and gets no cope.
            ExternalCommandCopingSelected.MakeCoping4SelectedAutomatic(joist, 0.2, ref beams);
            ExternalCommandCopingSelected.MakeCoping4SelectedAutomatic(main, 0.2, ref beams);

            Assert.Equal(main.Id, Assert.Single(joist.GetCopingIds()));
            Assert.Equal(0.25, Extensions(joist).end);
            Assert.Empty(main.GetCopingIds());
        }

        [Fact]
        public void The_cut_distance_grows_with_the_angle_and_the_slope_and_only_framing_beams_count()
        {
            var main = Line.CreateBound(XYZ.Zero, new XYZ(0, 20, 0));
            var member = Beam(new XYZ(-10, 5, 0), new XYZ(0, 5, 0));
            // A member square to the main line needs no more than the given 0.3.
            Assert.Equal(0.3, CopeCore.CalculateDelta(main, Line.CreateBound(new XYZ(-10, 5, 0), new XYZ(0, 5, 0)), 0.3, member), 9);
            // An obtuse crossing gives what its acute supplement gives.
            Assert.Equal(CopeCore.CalculateDelta(main, Line.CreateBound(new XYZ(-5, 0, 0), new XYZ(0, 5, 0)), 0.1, member),
                CopeCore.CalculateDelta(main, Line.CreateBound(new XYZ(5, 0, 0), new XYZ(0, 5, 0)), 0.1, member), 9);
            // A member rising at 0.1 rad adds its height times tan 0.1.
            Assert.Equal(0.3 + Math.Tan(0.1), CopeCore.CalculateDelta(main, Line.CreateBound(new XYZ(-10, 5, -10 * Math.Tan(0.1)), new XYZ(0, 5, 0)), 0.3, member), 6);
            // At a right angle, Tangent returns 1 in place of the huge value Math.Tan gives near
            // π/2; other angles pass through to Math.Tan.
            Assert.Equal(1.0, CopeCore.Tangent(Math.PI / 2));
            Assert.Equal(Math.Tan(0.5), CopeCore.Tangent(0.5));

            // A beam needs the Beam structural type as well as the framing category. A
            // column-typed member in the columns category counts as a structural column instead.
            Assert.True(CopeCore.isBeam(member));
            Assert.False(CopeCore.isBeam(Beam(XYZ.Zero, XYZ.BasisX, StructuralType.NonStructural)));
            var column = Beam(XYZ.Zero, XYZ.BasisZ, StructuralType.Column);
            column.Category = Category.GetCategory(_doc, BuiltInCategory.OST_StructuralColumns);
            Assert.False(CopeCore.isBeam(column));
            Assert.True(CopeCore.isStructuralColumn(column));
        }

        [Fact]
        public void Members_at_a_hub_are_ordered_by_their_angle_from_the_main_member()
        {
            // A truss in the XZ plane: the main chord runs along +X from the hub at the origin.
            var normal = XYZ.BasisY.Negate();
            var main = new IntersectionInfo { Beam = Beam(XYZ.Zero, new XYZ(10, 0, 0)), VectorFromHubNormalized = XYZ.BasisX };
            // Seen from the hub at the origin, steep points to (-2, 0, 2), 135 degrees from the
            // main chord; upright points straight up, 90; low points to (2, 0, 2), 45. The through
            // member crosses the hub.
            var steep = Beam(new XYZ(-2, 0, 2), XYZ.Zero);
            var upright = Beam(XYZ.Zero, new XYZ(0, 0, 2));
            var low = Beam(XYZ.Zero, new XYZ(2, 0, 2));
            var through = Beam(new XYZ(-3, 0, -1), new XYZ(3, 0, 1));
            var curves = new Dictionary<long, Curve>();
            var webs = new List<IntersectionInfo>();
            var chords = new List<IntersectionInfo>();
            var all = new List<IntersectionInfo>();

            // The main beam is in this list too, yet all ends with 5 entries: three webs and two
            // for the through chord. curves holds one entry per member, main included, which also
            // makes 5.
            IntersectionInfo.CollectDirectionAndAngleInformation(normal, XYZ.Zero, main, new List<FamilyInstance> { main.Beam, steep, upright, low }, false, ref curves, true, ref webs, ref all);
            // The true flag marks these as chords. The chord through the hub is taken in both
            // directions: (3, 0, 1) at atan(1/3), about 18.43 degrees, and its opposite 180
            // degrees further round.
            IntersectionInfo.CollectDirectionAndAngleInformation(normal, XYZ.Zero, main, new List<FamilyInstance> { through }, true, ref curves, true, ref chords, ref all);

            Assert.Equal(new[] { low, upright, steep }, webs.OrderBy(x => x.IntersectionAngle).Select(x => x.Beam));
            Assert.Equal(new[] { 45.0, 90, 135 }, webs.OrderBy(x => x.IntersectionAngle).Select(x => Math.Round(x.IntersectionAngle * 180 / Math.PI, 6)));
            Assert.True(webs.Single(x => x.Beam == upright).Perpendicular);
            Assert.All(webs, w => Assert.Equal(Math.PI / 2, w.VerticalCutAngle, 9));
            // A chord running through the hub is seen both ways, and gets no vertical cut.
            Assert.Equal(new[] { 18.434949, 198.434949 }, chords.Select(x => Math.Round(x.IntersectionAngle * 180 / Math.PI, 6)).OrderBy(x => x));
            Assert.All(chords, c => Assert.Equal(0, c.VerticalCutAngle));
            Assert.Equal(5, all.Count);
            Assert.Equal(5, curves.Count);
        }

        [Fact]
        public void The_nearer_end_of_a_member_tells_how_it_meets_the_hub()
        {
            // A point 0.5 along a 3-long line is nearer the start and gives StartToStart; 2.5 is
            // nearer the end and gives EndToEnd. With zero tolerance the 0.5 gap counts, so no end
            // is matched.
            var line = Line.CreateBound(XYZ.Zero, new XYZ(3, 0, 0));
            Assert.Equal(LineConection.StartToStart, IntersectionInfo.GetPointConnectionTypeFromPoint(new XYZ(0.5, 0, 0), line));
            Assert.Equal(LineConection.EndToEnd, IntersectionInfo.GetPointConnectionTypeFromPoint(new XYZ(2.5, 0, 0), line));
            Assert.Equal(LineConection.None, IntersectionInfo.GetPointConnectionTypeFromPoint(new XYZ(0.5, 0, 0), line, zeroTolerance: true));

            IntersectionInfo info = null;
            // When the point is near the start, the vector runs from the start to the far end, (3,
            // 0, 0), not from the given point.
            IntersectionInfo.GetVectorByHubPoint(new XYZ(0.5, 0, 0), line, ref info, XYZ.BasisZ, false);
            Assert.True(info.StartPoint);
            Assert.True(new XYZ(3, 0, 0).IsAlmostEqualTo(info.VectorFromHub));
            // info is reused by ref, and with the last flag set both vectors come back null.
            IntersectionInfo.GetVectorByHubPoint(new XYZ(0.5, 0, 0), line, ref info, XYZ.BasisZ, true);
            Assert.Null(info.VectorFromHub);
            Assert.Null(info.VectorFromHubNormalized);
        }

        [Fact]
        public void Without_a_licence_no_command_runs_and_behind_it_the_action_picks_the_command()
        {
            var main = Beam(XYZ.Zero, new XYZ(0, 20, 0));
            var joist = Beam(new XYZ(-10, 5, 0), new XYZ(0, 5, 0));
            var other = Beam(new XYZ(-10, 8, 0), new XYZ(0, 8, 0));
            joist.AddCoping(main);
            other.AddCoping(main);
            // The action name picks the command; RemoveCopings works on the selected joist only.
            var core = new CopeCore { uiApp = Select(joist), action = "RemoveCopings" };

            // Record.Exception keeps a thrown exception from failing the test. Start runs the
            // licence check first, and the cope still being there shows that no command ran.
            Record.Exception(core.Start);
            Assert.Single(joist.GetCopingIds());

            // Behind the check; the survey shown after every run is a WPF window, which can't open here.
            Record.Exception(core.StartProtected);
            // The selected joist loses its cope, while the unselected member keeps its own.
            Assert.Equal(Result.Succeeded, core.Result);
            Assert.Empty(joist.GetCopingIds());
            Assert.Single(other.GetCopingIds());
            Assert.Equal("Sort & Cope", CopeCore.FormProgressTitle);
        }
    }
}
