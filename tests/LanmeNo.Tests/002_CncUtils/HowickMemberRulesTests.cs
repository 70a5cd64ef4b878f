/*
 * Each test builds members with Stud, which wraps a family instance along Z of the given length in
 * a stud-type CNCElement holding raw (distance, command) pairs. The test then adds parameters by
 * name and runs one rule. The offset and replacement rules change RawCommandsAndDistances in
 * place, while the reverser returns a new list and leaves the member's own list as it was. The
 * flange grouper reads the document's display unit system, so the two grouping tests set it first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using LanmeNo.CncUtils.HowickV2;
using LanmeNo.ElementExtentions.StorageClasses.CNC;
using LanmeNo.ElementUtils.StorageClasses;
using Xunit;

namespace LanmeNo.Tests.CncUtils
{
    /// <summary>
    /// The member rules that the Howick and Pinnacle exporters apply to each stud or plate before
    /// its commands are written: mirroring the commands, shifting the end dimples, the member's own
    /// dimple command, the profile grade and grouping by flange (tf).
    /// </summary>
    public class HowickMemberRulesTests
    {
        /// <summary>
        /// One document per test instance; the grouping tests change its display unit system.
        /// </summary>
        private readonly Document _doc = new Document("Frame");

        /// <summary>
        /// The line and memberLenght are given the same length, so the rules see one consistent
        /// member length. The optional symbol is the profile type read by the grade and grouping
        /// tests.
        /// </summary>
        private CNCElement Stud(double length, FamilySymbol symbol = null, params (double distance, string command)[] commands)
        {
            var instance = _doc.AddElement(new FamilyInstance { Symbol = symbol, Location = new LocationCurve(Line.CreateBound(XYZ.Zero, new XYZ(0, 0, length))) });
            var member = new CNCElement(instance, Line.CreateBound(XYZ.Zero, new XYZ(0, 0, length)), CNCElementType.stud) { memberLenght = length };
            member.RawCommandsAndDistances = commands.Select(c => Tuple.Create(c.distance, c.command)).ToList();
            return member;
        }

        /// <summary>
        /// Adds a length-typed parameter to the element and sets it. Used for the dimple offsets
        /// and for tf.
        /// </summary>
        private static void SetDouble(Element element, string name, double value) =>
            element.AddParameter(new Parameter(new InternalDefinition(name, SpecTypeId.Length), StorageType.Double)).Set(value);

        /// <summary>
        /// Adds a text parameter to the element and sets it. Used for CNC Command, Material Grade
        /// and FM Mils.
        /// </summary>
        private static void SetText(Element element, string name, string value) =>
            element.AddParameter(new Parameter(new InternalDefinition(name, SpecTypeId.String.Text), StorageType.String)).Set(value);

        [Fact]
        public void Reversing_mirrors_the_distances_and_keeps_them_ascending()
        {
            // Each distance d becomes length - d: 20 becomes 2980 and 500 becomes 2500. The list
            // is then sorted ascending, so SWAGE now comes first.
            var member = Stud(3000, null, (20, "DIMPLE"), (500, "SWAGE"));

            var reversed = new HowickMemberCommandsReverser().Reverse(member);

            Assert.Equal(new[] { Tuple.Create(2500.0, "SWAGE"), Tuple.Create(2980.0, "DIMPLE") }, reversed);
            Assert.Equal(20.0, member.RawCommandsAndDistances[0].Item1);
        }

        [Fact]
        public void End_dimple_offsets_move_the_first_and_last_dimple_outwards()
        {
            // The start offset 0.25 moves the first dimple from 0.5 to 0.25, toward the start. The
            // end offset 0.5 moves the last dimple from 9 to 9.5, toward the end. SWAGE in between
            // keeps 4.
            var member = Stud(10, null, (0.5, "DIMPLE"), (4, "SWAGE"), (9, "DIMPLE"));
            SetDouble(member.InstanceElement, "Start Dimple Offset", 0.25);
            SetDouble(member.InstanceElement, "End Dimple Offset", 0.5);

            new HowickAdditionalStartEndDimpleOffset("DIMPLE").Offset(member);

            Assert.Equal(new[] { Tuple.Create(0.25, "DIMPLE"), Tuple.Create(4.0, "SWAGE"), Tuple.Create(9.5, "DIMPLE") }, member.RawCommandsAndDistances);
        }

        [Fact]
        public void A_dimple_offset_past_the_member_end_drops_the_dimple()
        {
            // 9 + 1 = 10 equals the member length of 10, and that dimple is dropped. The first
            // dimple keeps 0.5 because no start offset is set.
            var member = Stud(10, null, (0.5, "DIMPLE"), (9, "DIMPLE"));
            SetDouble(member.InstanceElement, "End Dimple Offset", 1);

            new HowickAdditionalStartEndDimpleOffset("DIMPLE").Offset(member);

            Assert.Equal(new[] { Tuple.Create(0.5, "DIMPLE") }, member.RawCommandsAndDistances);
        }

        [Fact]
        public void Dimples_take_the_members_own_cnc_command_where_it_has_one()
        {
            var member = Stud(10, null, (0.5, "DIMPLE"), (4, "SWAGE"), (9, "DIMPLE"));
            // Only commands named DIMPLE are renamed, and SWAGE keeps its name. A CNC Command that
            // is only whitespace counts as none, so plain keeps DIMPLE.
            SetText(member.InstanceElement, "CNC Command", "BOLT");
            var plain = Stud(10, null, (0.5, "DIMPLE"));
            SetText(plain.InstanceElement, "CNC Command", " ");

            new HowickDimpleToCustomCommandReplacer("DIMPLE").Replace(member);
            new HowickDimpleToCustomCommandReplacer("DIMPLE").Replace(plain);

            Assert.Equal(new[] { Tuple.Create(0.5, "BOLT"), Tuple.Create(4.0, "SWAGE"), Tuple.Create(9.0, "BOLT") }, member.RawCommandsAndDistances);
            Assert.Equal(new[] { Tuple.Create(0.5, "DIMPLE") }, plain.RawCommandsAndDistances);
        }

        [Fact]
        public void The_grade_comes_from_the_structural_material_or_is_none()
        {
            // The grade is read from the Material Grade parameter of the instance's structural
            // material. A stud with no structural material gives the text none.
            var steel = (Material)_doc.GetElement(Material.Create(_doc, "G550"));
            SetText(steel, "Material Grade", "G550");
            var graded = Stud(10);
            ((FamilyInstance)graded.InstanceElement).StructuralMaterialId = steel.Id;
            var provider = new HowickV2GradeProvider();

            Assert.Equal("G550", provider.GetGrade(graded));
            Assert.Equal("none", provider.GetGrade(Stud(10)));
        }

        [Fact]
        public void Imperial_members_are_grouped_by_flange_within_tolerance_and_labelled_by_mils()
        {
            // In imperial units, tf values 1e-9 ft apart fall into one group. The group is
            // labelled with the FM Mils of its first member (33, not 33b), and groups appear in
            // first-seen order.
            _doc.DisplayUnitSystem = DisplayUnit.IMPERIAL;
            FamilySymbol Profile(double tf, string mils)
            {
                var symbol = _doc.AddElement(new FamilySymbol { Name = mils });
                SetDouble(symbol, "tf", tf);
                SetText(symbol, "FM Mils", mils);
                return symbol;
            }
            var thin = Profile(0.1, "33");
            var alsoThin = Profile(0.1 + 1e-9, "33b");
            var thick = Profile(0.2, "54");

            var groups = new CncElementsByTfGrouper().Group(new List<CNCElement> { Stud(10, thin), Stud(10, thick), Stud(10, alsoThin) });

            Assert.Equal(new[] { "33", "54" }, groups.Select(g => g.TfTextRepresentation));
            Assert.Equal(new[] { 2, 1 }, groups.Select(g => g.CncElements.Count));
        }

        [Fact]
        public void Metric_members_are_grouped_by_flange_and_labelled_in_millimetres()
        {
            // In metric units the label is tf converted back from feet to millimetres, printed
            // without trailing zeros (2, not 2.0). No FM Mils is needed.
            _doc.DisplayUnitSystem = DisplayUnit.METRIC;
            FamilySymbol Profile(double tfMillimetres)
            {
                var symbol = _doc.AddElement(new FamilySymbol { Name = tfMillimetres.ToString() });
                // tf is stored in feet, Revit's internal length unit, hence the division by 304.8.
                SetDouble(symbol, "tf", tfMillimetres / 304.8);
                return symbol;
            }
            var thin = Profile(1.5);
            var thick = Profile(2);

            var groups = new CncElementsByTfGrouper().Group(new List<CNCElement> { Stud(10, thin), Stud(10, thick), Stud(10, thin) });

            Assert.Equal(new[] { "1.5", "2" }, groups.Select(g => g.TfTextRepresentation));
            Assert.Equal(new[] { 2, 1 }, groups.Select(g => g.CncElements.Count));
        }
    }
}
