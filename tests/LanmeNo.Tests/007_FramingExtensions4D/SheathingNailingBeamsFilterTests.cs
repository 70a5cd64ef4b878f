using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using LanmeNo.Revit.FramingExtensions4D.Classes.Parts.PartAnalysis.PartAndFrame;
using Xunit;

namespace LanmeNo.Tests.FramingExtensions4D
{
    /// <summary>
    /// The frame members a sheathing part is nailed to (J2, J12: 003's NailingData builds the filter from the
    /// layer's top and bottom plate rows): where the members under a part lie in several plate rows, only
    /// the outermost row is kept; members in no row always stay.
    /// </summary>
    public class SheathingNailingBeamsFilterTests
    {
        private static List<Tuple<int, List<List<FamilyInstance>>>> Rows(params FamilyInstance[] plates) =>
            plates.Select((p, i) => Tuple.Create(i, new List<List<FamilyInstance>> { new List<FamilyInstance> { p } })).ToList();

        [Fact]
        public void A_part_over_a_double_top_plate_is_nailed_to_the_outer_plate_and_the_studs()
        {
            var doc = new Document();
            FamilyInstance Member() => doc.AddElement(new FamilyInstance());
            FamilyInstance top = Member(), secondTop = Member(), bottom = Member(), stud = Member();
            var filter = NailingFilterForFraming.CreateByBeamsInRows(Rows(top, secondTop), Rows(bottom));

            var underPart = filter.FilterBeamsUnderPart(new List<FamilyInstance> { stud, secondTop, top, bottom });
            Assert.Equal(new[] { stud, top, bottom }, underPart);

            // a part lying over the second plate alone (an upper part cut at the first plate) keeps it
            Assert.Equal(new[] { stud, secondTop }, filter.FilterBeamsUnderPart(new List<FamilyInstance> { stud, secondTop }));
        }
    }
}
