/*
 * Tests the MEP helpers on small connected runs. It covers neighbours through connectors, the
 * pipes on both sides of a two-connector instance, moving an instance between piping systems,
 * picking the connector with the largest area, and disconnecting. MepRun and its statically
 * imported helpers build the elements.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Plumbing;
using LanmeNo.MepUtils;
using Xunit;
using static LanmeNo.Tests.MepUtils.MepRun;

namespace LanmeNo.Tests.MepUtils
{
    public class ConnectorAndSystemTests
    {
        [Fact]
        public void Connected_elements_are_the_neighbours_other_than_the_element_itself()
        {
            var run = new MepRun();

            // Pipe1's neighbours are Equipment and then Union, and the pipe itself is left out.
            Assert.Equal(new Element[] { run.Equipment, run.Union }, ConnectorUtils.GetConnectedElements(run.Pipe1));
            Assert.Empty(ConnectorUtils.GetConnectedElements(At(run.Pipe2, P(20)), new HashSet<string>()));
        }

        [Fact]
        public void Damper_finds_the_runs_on_both_sides_also_through_a_fitting()
        {
            var doc = new Document();
            var pipe1 = NewPipe(doc, P(0), P(10));
            // The damper has no part type, and a transition fitting sits between it and pipe2, so
            // finding pipe2 means stepping through the fitting.
            var damper = Instance(doc, null, (P(10), XYZ.BasisX.Negate()), (P(11), XYZ.BasisX));
            var transition = Instance(doc, PartType.Transition, (P(11), XYZ.BasisX.Negate()), (P(12), XYZ.BasisX));
            var pipe2 = NewPipe(doc, P(12), P(20));
            At(pipe1, P(10)).ConnectTo(At(damper, P(10)));
            At(damper, P(11)).ConnectTo(At(transition, P(11)));
            At(transition, P(12)).ConnectTo(At(pipe2, P(12)));

            // Both helpers return the same pair, in connector order.
            Assert.Equal(new MEPCurve[] { pipe1, pipe2 }, DamperUtils.GetStartAndEndMepCurvesForElementWith2Connectors(damper));
            Assert.Equal(new MEPCurve[] { pipe1, pipe2 }, MepCurveUtils.GetPipesOnConnectorsOFMepInstanceEnds(damper));
        }

        [Fact]
        public void Moving_an_instance_to_a_system_takes_it_out_of_its_old_one()
        {
            var run = new MepRun();
            var oldSystem = run.Doc.AddElement(new PipingSystem());
            // The old system holds Union's connectors and the new one holds Pipe1's, so moving
            // Union must empty the old system.
            oldSystem.Add(run.Union.MEPModel.ConnectorManager.Connectors);
            var newSystem = run.Doc.AddElement(new PipingSystem());
            newSystem.Add(run.Pipe1.ConnectorManager.Connectors);

            MepSystemUtils.MoveElement2MEPSystem(newSystem, run.Union);

            Assert.True(oldSystem.IsEmpty);
            Assert.Contains(run.Union, newSystem.Elements);
            Assert.Same(newSystem, MepSystemUtils.GetSystemType(run.Union));
        }

        [Fact]
        public void Biggest_connector_is_chosen_by_profile_area()
        {
            var doc = new Document();
            var fi = Instance(doc, null, (P(0), XYZ.BasisX), (P(1), XYZ.BasisX), (P(2), XYZ.BasisX));
            var c = ConnectorUtils.GetConnectors(fi);
            c[0].Radius = 1; // pi
            c[1].Shape = ConnectorProfileType.Rectangular; c[1].Width = 2; c[1].Height = 2; // 4
            c[2].Shape = ConnectorProfileType.Oval; c[2].Width = 4; c[2].Height = 1; // 4, not bigger

            // The oval ties the rectangle, and the earlier connector is kept on a tie, so c[1]
            // wins.
            Assert.Same(c[1], ConnectorUtils.GetBiggestConnectorByArea(c));
            // A round connector of radius 1 has area π·1².
            Assert.Equal(System.Math.PI, ConnectorUtils.GetConnectorArea(c[0]), 9);
        }

        [Fact]
        public void Disconnecting_reports_whether_the_connectors_were_linked()
        {
            var run = new MepRun();
            var c1 = At(run.Pipe1, P(10));
            var c2 = At(run.Union, P(10));

            // The first call unlinks the pair and returns true. The second finds them already
            // apart and returns false.
            Assert.True(ConnectorUtils.DisconnectFrom(c1, c2));
            Assert.False(ConnectorUtils.DisconnectFrom(c1, c2));
        }
    }
}
