/*
 * Tests the helper that places a fitting where pipes meet at a point. Each test builds pipes in a
 * fresh Document with MepRun's NewPipe and P, calls FittingUtils.AddFittings through a small
 * wrapper, then checks which kind of fitting was made and what it connects.
 */
using Autodesk.Revit.DB;
using LanmeNo.MepUtils;
using Xunit;
using static LanmeNo.Tests.MepUtils.MepRun;

namespace LanmeNo.Tests.MepUtils
{
    public class FittingTests
    {
        /// <summary>
        /// Hides the ref parameter of AddFittings: the fitting starts as null and is returned as
        /// AddFittings leaves it, so a null result means no fitting was placed.
        /// </summary>
        private static FamilyInstance AddFittingsAt(Document doc, XYZ point)
        {
            FamilyInstance fitting = null;
            FittingUtils.AddFittings(doc, point, ref fitting);
            return fitting;
        }

        [Fact]
        public void Pipes_meeting_at_a_right_angle_get_an_elbow_linked_to_both()
        {
            var doc = new Document();
            var pipe1 = NewPipe(doc, P(0), P(10));
            var pipe2 = NewPipe(doc, P(10), P(10, 5));

            var elbow = AddFittingsAt(doc, P(10));

            Assert.True(FittingUtils.IsElbow(elbow));
            // The expected array's order matters, because Assert.Equal compares the two sequences
            // element by element, pipe1 first.
            Assert.Equal(new Element[] { pipe1, pipe2 }, ConnectorUtils.GetConnectedElements(elbow));
        }

        [Fact]
        public void Three_pipes_get_a_tee_and_two_straight_equal_pipes_nothing()
        {
            var doc = new Document();
            NewPipe(doc, P(0), P(10));
            NewPipe(doc, P(10), P(20));
            // Two collinear pipes of one size ending at P(10) get no fitting; adding a third pipe
            // at that point below turns the junction into a tee with three connected elements.
            Assert.Null(AddFittingsAt(doc, P(10)));

            NewPipe(doc, P(10), P(10, 5));
            var tee = AddFittingsAt(doc, P(10));

            Assert.True(FittingUtils.IsTee(tee));
            Assert.Equal(3, ConnectorUtils.GetConnectedElements(tee).Count);
        }
    }
}
