/*
 * Tests of SorterByGrouping over walls that carry "Zone" and "Mark" string parameters, read
 * through ParamInfoSortingKeyProvider keys. The sorter groups by the first key, orders the groups,
 * then sorts inside each group by the next key. Two further tests check that having no keys, or a
 * key whose formatter throws, returns the input order unchanged.
 */
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using Autodesk.Revit.DB;
using LanmeNo.BimCore.ExtensionMethods;
using LanmeNo.BimCore.Models.BimElement;
using LanmeNo.BimCore.Services.Parameters;
using LanmeNo.BimCore.Services.Parameters.ParameterValues.String;
using LanmeNo.BimCore.Services.SortingByGrouping;
using LanmeNo.Common.Grouping;
using LanmeNo.Common.ValueProviders.Interfaces;
using Xunit;
using static LanmeNo.Tests.BimCore.Model;

namespace LanmeNo.Tests.BimCore
{
    public class SortingTests
    {
        private readonly Document _doc = new Document();

        private IBimElement Wall(string zone, string mark)
        {
            var e = Add(_doc, BuiltInCategory.OST_Walls, mark);
            Param(e, "Zone", StorageType.String, zone);
            Param(e, "Mark", StorageType.String, mark);
            return e.ToIBimElement();
        }

        private class FailsFor : IValueProvider<object, object>
        {
            private readonly object _key;
            public FailsFor(object key) => _key = key;
            /// <summary>
            /// Used as a key formatter, it throws for one chosen key value and returns every other
            /// value unchanged.
            /// </summary>
            public object Provide(object item) => Equals(item, _key) ? throw new System.InvalidOperationException() : item;
        }

        private static ISortingKeyProvider<IBimElement> By(string name, SortOrder order) =>
            new ParamInfoSortingKeyProvider(name, name, new StringByParamValueProvider(new ParameterByParameterNameProvider(name)), order);

        [Fact]
        public void Sorter_orders_groups_alphanumerically_and_sorts_within_each_group_by_the_next_key()
        {
            var items = new[] { Wall("B", "W1"), Wall("A", "W10"), Wall("A", "W2"), Wall("B", "W3") };

            var sorted = new SorterByGrouping(new List<ISortingKeyProvider<IBimElement>>
            {
                By("Zone", SortOrder.Ascending),
                By("Mark", SortOrder.Descending),
            }).Provide(items);

            // Zone ascending gives group A before B. Mark descending then sorts alphanumerically,
            // so W10 comes before W2 (10 > 2) where plain text order would reverse them, and W3
            // comes before W1.
            Assert.Equal(new[] { "W10", "W2", "W3", "W1" }, sorted.Select(x => x.E.Name));
        }

        [Fact]
        public void Without_parameters_the_key_providers_keep_the_order()
        {
            // Null parameter infos with null input still produce a usable key list.
            var keys = new SortingKeysProviderByParamInfos(null).Provide(null).ToList();
            var items = new[] { Wall("B", "W1"), Wall("A", "W2") };

            Assert.Equal(items, new SorterByGrouping(keys).Provide(items));
        }

        [Fact]
        public void A_key_that_fails_for_one_element_leaves_every_element_in_its_order()
        {
            var items = new[] { Wall("B", "W1"), Wall("A", "W2"), Wall("C", "W3") };
            var zone = By("Zone", SortOrder.Ascending);
            // The formatter fails only for zone "C", which belongs to W3.
            zone.KeyValueFormatter = new FailsFor("C");

            // One failure drops the whole sort: the result stays B, A, C instead of A, B, C.
            Assert.Equal(items, new SorterByGrouping(new List<ISortingKeyProvider<IBimElement>> { zone }).Provide(items));
        }
    }
}
