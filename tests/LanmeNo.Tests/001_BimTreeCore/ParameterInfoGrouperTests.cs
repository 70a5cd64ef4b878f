/*
 * Checks how ParameterInfoGrouper turns parameter infos into grouping view models: the list of
 * groups to show, and for each parameter the group ids it is listed under. Param gives each
 * ParamInfo a Revit definition whose group type id wraps a group word; the group's displayed name
 * comes out as that bare word.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using LanmeNo.BimCore.Enums;
using LanmeNo.BimCore.Models.Parameters;
using LanmeNo.BimTreeCore.Services.ParameterInfoGrouping;
using Xunit;

namespace LanmeNo.Tests.BimTreeCore
{
    public class ParameterInfoGrouperTests
    {
        /// <summary>
        /// The parameter name is used for both ParamInfo name arguments. The group word is placed
        /// inside the autodesk.parameter.group type id.
        /// </summary>
        private static IParamInfo Param(string name, string group) => new ParamInfo(name, name, ParameterSource.Instance)
        {
            P = new Parameter(new InternalDefinition(name, SpecTypeId.String.Text)
            {
                GroupTypeId = new ForgeTypeId($"autodesk.parameter.group:{group}-1.0.0")
            }, StorageType.String)
        };

        private readonly ParameterInfoGrouper _grouper = new ParameterInfoGrouper();

        [Fact]
        public void Groups_are_common_and_selected_then_each_parameter_group_once_in_first_seen_order()
        {
            // Width and Height share geometry, so that group appears once, at the place where
            // Width first brought it in. The fixed Common and SelectedOnly groups lead the list.
            var parameters = new[] { Param("Width", "geometry"), Param("Mark", "identityData"), Param("Height", "geometry") };

            var groups = _grouper.CollectParameterGroupsVms(parameters);

            Assert.Equal(new[] { "Common", "SelectedOnly", parameters[0].BiPgId, parameters[1].BiPgId }, groups.Select(g => g.Id));
            Assert.Equal("geometry", groups[2].Name);
        }

        [Fact]
        public void Each_parameter_is_listed_under_its_group_and_under_common_and_selected_when_it_is_one()
        {
            var width = Param("Width", "geometry");
            var mark = Param("Mark", "identityData");

            // Width is in both extra lists, so it is listed under its own group first, then
            // Common, then SelectedOnly. Mark gets only its own group; each model's Id is the
            // parameter name and its Value is the same ParamInfo instance.
            var models = _grouper.CollectParamInfoWithGroupingViewModels(new[] { width, mark },
                new List<IParamInfo> { width }, new List<IParamInfo> { width });

            Assert.Equal(new[] { width.BiPgId, "Common", "SelectedOnly" }, models[0].IncludedInGroupIds);
            Assert.Equal(new[] { mark.BiPgId }, models[1].IncludedInGroupIds);
            Assert.Same(mark, models[1].Value);
            Assert.Equal("Mark", models[1].Id);
        }

        [Fact]
        public void A_missing_common_list_ends_the_listing_with_what_was_listed_before()
        {
            // With null as the common list, the result is empty even though a parameter was
            // passed. The listing stops there and returns what it had already gathered, which here
            // is nothing.
            var models = _grouper.CollectParamInfoWithGroupingViewModels(new[] { Param("Width", "geometry") }, null, new List<IParamInfo>());

            Assert.Empty(models);
        }
    }
}
