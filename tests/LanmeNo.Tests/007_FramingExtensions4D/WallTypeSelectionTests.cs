/*
 * Checks that SelectedWallTypeItemVm publishes SelectedWallTypeItemIsSelectedChangedEvent through
 * a Prism EventAggregator only when IsSelected actually changes.
 */
using System.Collections.Generic;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Connections.T.VM;
using Prism.Events;
using Tallenex.Revit.Framing4D.UI.ViewModels;
using Xunit;

namespace LanmeNo.Tests.FramingExtensions4D
{
    /// <summary>The wall type rows of the connection tabs, whose selection the other tabs follow.</summary>
    public class WallTypeSelectionTests
    {
        [Fact]
        public void A_wall_type_row_announces_each_change_of_its_selection_and_nothing_else()
        {
            var events = new EventAggregator();
            var heard = new List<(SelectedWallTypeItemVm Row, bool Selected)>();
            // The handler records the row together with IsSelected as read when the event fires,
            // so the list keeps the value each publish carried.
            events.GetEvent<SelectedWallTypeItemIsSelectedChangedEvent>().Subscribe(r => heard.Add((r, r.IsSelected)));
            var row = new SelectedWallTypeItemVm(new HostObjAttributesInfoExtended { Guid = "w1" }, false, events);

            // The second true changes nothing and IsAllowedForSelection is a different property,
            // so only the first true and the final false should be heard.
            row.IsSelected = true;
            row.IsSelected = true;
            row.IsAllowedForSelection = false;
            row.IsSelected = false;

            Assert.Equal(new[] { (row, true), (row, false) }, heard);
        }
    }
}
