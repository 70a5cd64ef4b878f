/*
 * Produces a sort-and-group key for a BIM element by reading a value from its underlying Revit
 * element and then passing that value through a formatter.
 */
using System.Data.SqlClient;
using LanmeNo.Common.Grouping;
using LanmeNo.Common.ValueProviders.Implementations;
using LanmeNo.Common.ValueProviders.Interfaces;
using LanmeNo.BimCore.Models.BimElement;
using Autodesk.Revit.DB;

namespace LanmeNo.BimCore.Services.SortingByGrouping
{
    public class ParamInfoSortingKeyProvider :
        ISortingKeyProvider<IBimElement>
    {
        public string Guid { get; set; }
        public string Name { get; set; }
        public IValueProvider<IBimElement, object> KeyValueProvider { get; set; }
        public string SplitValueCharacter { get; set; }
        public int TakeSplitMember { get; set; }
        public int NumberOfLetters { get; set; }
        public IValueProvider<Element, object> KeyValueProviderByElement { get; set; }
            = new EmptyValueProvider<Element, Parameter, object>();
        public IValueProvider<object, object> KeyValueFormatter { get; set; }
            = new GenericEmptyValueProvider<object>();
        /// <summary>
        /// SortOrder comes from System.Data.SqlClient; Sorter treats only Descending specially, so
        /// Unspecified and Ascending both sort ascending.
        /// </summary>
        public SortOrder Order { get; set; } = SortOrder.Unspecified;

        public ParamInfoSortingKeyProvider(string name, string guid, IValueProvider<Element, object> keyValueProviderByElement, SortOrder order)
        {
            Name = name;
            Guid = guid;
            KeyValueProviderByElement = keyValueProviderByElement;
            Order = order;
        }

        public object Provide(IBimElement item)
        {
            // The key is built in two steps: the element-level provider reads the raw value from
            // item.E, then KeyValueFormatter converts it. The formatter's result, null included,
            // is the key, and Sorter groups a null key under an empty string.
            return KeyValueFormatter.Provide(KeyValueProviderByElement.Provide(item.E));
        }

        public override string ToString()
        {
            // Returns Name, giving the provider a readable text form.
            return Name;
        }
    }
}
