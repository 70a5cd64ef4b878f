/*
 * Covers four separate pieces. The first is a layout selection saved as XML to a file, renamed
 * there and read back. The second is registration of the interference-check updater and how it
 * forwards a change to its callback. The third is a failure preprocessor that rolls back a type
 * replacement Revit cannot complete. The fourth is which connector flow directions a system walk
 * follows.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Autodesk.Revit.DB;
using LanmeNo.Revit.Extentions.Common.InterferenceCheck.WithTable.TrigerUpdater;
using LanmeNo.Revit.Extentions.Common.Controls.DataSerializations;
using LanmeNo.Revit.Extentions.Forms;
using LanmeNo.Revit.Extentions.MEP.CompleteSystemElementsWalker;
using Xunit;
using ElementFilter = LanmeNo.Revit.Extentions.Common.Controls.DataSerializations.ElementFilter;

namespace LanmeNo.Tests.RevitExtentions
{
    public class PersistenceAndUpdaterTests
    {
        [Fact]
        public void A_saved_layout_selection_is_renamed_in_its_file_and_read_back()
        {
            // A random name under the temp folder keeps runs apart. The finally block deletes the
            // file even when an assertion fails.
            string path = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".xml");
            try
            {
                new ElementFilter { SerializationName = path }.SerializeSelected(new ElementFilterSelected { Fields = new List<string> { "Level", "Mark" }, Indexes = new List<int> { 0, 3 } });
                // SetConfigurationName edits the saved file by its path, so it has to run after
                // SerializeSelected has written it.
                ElementFilterSelected.SetConfigurationName(path, "Walls layout");

                var read = ElementFilterSelected.DeserializeXml(path);

                Assert.Equal("Walls layout", read.ConfigurationName);
                Assert.Equal(new[] { "Level", "Mark" }, read.Fields);
                Assert.Equal(new[] { 0, 3 }, read.Indexes);
                // A path with no file behind it gives null.
                Assert.Null(ElementFilterSelected.DeserializeXml(path + ".missing"));
            }
            finally { File.Delete(path); }
        }

        [Fact]
        public void The_interference_check_updater_registers_once_and_hands_each_change_to_its_refresh_callback()
        {
            var addIn = new AddInId(Guid.NewGuid());
            var updater = new InterferenceCheckUpdater(addIn);
            object seen = null;
            updater.callbackRefresh = (data, args) => seen = data;
            var change = new UpdaterData(new Document("Check"), new List<ElementId>(), new List<ElementId> { new ElementId(5L) }, new List<ElementId>());

            InterferenceCheckUpdater.RegisterUpdater(addIn);
            // Registering a second time with the same add-in id raises nothing, and the updater's
            // id is then reported as registered.
            InterferenceCheckUpdater.RegisterUpdater(addIn);
            bool registered = UpdaterRegistry.IsUpdaterRegistered(updater.GetUpdaterId());
            InterferenceCheckUpdater.UnregisterUpdater(addIn);
            // Execute still runs after unregistering, and hands the very UpdaterData instance to
            // callbackRefresh, as Assert.Same requires.
            updater.Execute(change);

            Assert.True(registered);
            Assert.False(UpdaterRegistry.IsUpdaterRegistered(updater.GetUpdaterId()));
            Assert.Same(change, seen);
        }

        [Fact]
        public void A_type_replacement_is_rolled_back_when_revit_cannot_make_the_type_and_goes_on_otherwise()
        {
            var swallower = new CantReplaceWarningSwallower();
            var cannotMakeType = new FailureMessageAccessor(BuiltInFailures.FamilyFailures.CannotMakeTypeCB, FailureSeverity.Error);
            var other = new FailureMessageAccessor(BuiltInFailures.DimensionFailures.DimensionOverrideNearByIsLost, FailureSeverity.Warning);

            // One CannotMakeTypeCB error among other failures is enough to roll back. With only
            // the unrelated warning present, processing continues.
            Assert.Equal(FailureProcessingResult.ProceedWithRollBack, swallower.PreprocessFailures(new FailuresAccessor(new[] { other, cannotMakeType })));
            Assert.Equal(FailureProcessingResult.Continue, swallower.PreprocessFailures(new FailuresAccessor(new[] { other })));
        }

        [Fact]
        public void A_supply_walk_leaves_elements_by_their_out_connectors_and_a_return_walk_by_their_in_connectors()
        {
            var supply = new TreeWalkDirection(TreeWalkDirection.Direction.Supply);
            var back = new TreeWalkDirection(TreeWalkDirection.Direction.Return);

            // A return walk swaps the two directions of a supply walk: the connector a supply walk
            // leaves by (Out) is the one a return walk enters by, and the reverse.
            Assert.Equal(FlowDirectionType.Out, supply.GetFlowOut());
            Assert.Equal(FlowDirectionType.In, supply.GetFlowIn());
            Assert.Equal(FlowDirectionType.In, back.GetFlowOut());
            Assert.Equal(FlowDirectionType.Out, back.GetFlowIn());
        }
    }
}
