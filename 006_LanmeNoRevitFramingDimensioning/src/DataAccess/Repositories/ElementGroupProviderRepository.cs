/*
 * Holds a fixed table of element value providers under the integer keys 1 and 2, built once in the
 * constructor, and exposes it through the list and id-lookup repository interfaces.
 */
using LanmeNo.Common.ValueProviders.Interfaces;
using LanmeNo.ElementExtentions;
using LanmeNo.CollectionExtensions;
using LanmeNo.Repository.Repositories.Interfaces;
using Autodesk.Revit.DB;
using System.Collections.Generic;
using System.Linq;

namespace LanmeNo.Revit.FramingDimensioning.DataAccess.Repositories
{
    public class ElementGroupProviderRepository : IGetRepositoryWithMaybe<IValueProvider<Element, int>>, IGetRepositoryWithId<IValueProvider<Element, int>>
    {
        private IDictionary<object, IValueProvider<Element, int>> _valueProviders;

        public ElementGroupProviderRepository() => this.InitializeAvailableValueProviders();

        public List<IValueProvider<Element, int>> Get() => this._valueProviders.Values.ToList<IValueProvider<Element, int>>();

        /// <summary>
        /// Keys are boxed ints, so the string id is parsed before the lookup: "2" parses and
        /// matches, while "x" or "3" return None.
        /// </summary>
        public Maybe<IValueProvider<Element, int>> Get(string id) => !int.TryParse(id, out int key) || !this._valueProviders.ContainsKey(key) ? Maybe<IValueProvider<Element, int>>.None() : Maybe<IValueProvider<Element, int>>.Some(this._valueProviders[key]);

        private void InitializeAvailableValueProviders() => this._valueProviders = new Dictionary<object, IValueProvider<Element, int>>()
    {
      {
        1,
        null
      },
      {
        2,
        null
      }
    };
    }
}
