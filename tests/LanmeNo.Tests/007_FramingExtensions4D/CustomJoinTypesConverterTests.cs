/*
 * Checks converting a join definition into one with item types. An item whose definition already
 * has a type keeps it, and an item without one takes the type held by the lookup join's item.
 */
using LanmeNo.CommonControls.UI.ItemsSelection;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations.LayeredTypes;
using LanmeNo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Controlers;
using LanmeNo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using LanmeNo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.ViewModel;
using Xunit;

namespace LanmeNo.Tests.FramingExtensions4D
{
    /// <summary>A join definition converted for a frame, taking missing item types from a neighbour join.</summary>
    public class CustomJoinTypesConverterTests
    {
        /// <summary>
        /// The uid is used for both ids, so TypeUID shows which source a converted item's type came
        /// from.
        /// </summary>
        private static SerializedTypeByDepth Type(string uid) => new SerializedTypeByDepth("Stud", uid, uid, 0.15, 0.48, false, false);

        [Fact]
        public void Only_items_without_a_type_take_the_neighbour_type_and_chosen_types_stay()
        {
            var from = new CustomConnectionBaseBase();
            // This item has its type both on its definition and on itself.
            from.Items.Add(new CustomJoinItemWithType { JoinItemDefinition = new ItemInJoinVm { TypeDefinition = Type("chosen") }, TypeDefinition = Type("chosen") });
            // This item has no type at all, so it has to take its type from the lookup join.
            from.Items.Add(new CustomJoinItemWithType { JoinItemDefinition = new ItemInJoinVm() });
            var lookup = new CustomConnectionBaseBase();
            lookup.Items.Add(new CustomJoinItemWithType { JoinItemDefinition = new ItemInJoinVm(), TypeDefinition = Type("neighbour") });

            // The result is built on a new connection that carries a combo box view model.
            var to = CustomConnectionToConnectionWithTypesConverter.ConvertToWithTypes(from, lookup,
                new CustomConnectionBase { ComboBoxRevitVMDataContext = new ComboBoxRevitVM() });

            Assert.Equal("chosen", to.Items[0].TypeDefinition.TypeUID);
            Assert.Equal("neighbour", to.Items[1].TypeDefinition.TypeUID);
        }
    }
}
