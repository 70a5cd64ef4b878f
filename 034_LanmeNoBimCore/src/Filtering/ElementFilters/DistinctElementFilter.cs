/*
 * Stateful filter that passes only the first element for each key from
 * ElementCategoryFamilyAssemblyGroupKeyProvider and rejects later elements with the same key. Seen
 * keys persist across Belongs calls, so Reset is needed before filtering a new collection.
 * Otherwise, keys from an earlier pass keep excluding elements.
 */
using LanmeNo.BimCore.Services.ElementIdProviders;
using LanmeNo.Common.Filtering.Interfaces;
using LanmeNo.Common.ValueProviders.Interfaces;
using Autodesk.Revit.DB;
using System.Collections.Generic;

namespace LanmeNo.BimCore.Filtering.ElementFilters
{
    public class DistinctElementFilter : IFilter<Element>
    {
        public string Guid { get; set; }
        public string Name { get; set; }

        // Использование HashSet для более быстрого поиска
        private HashSet<string> _seenKeys = new HashSet<string>();
        private IValueProvider<Element, string> _keyProvider;

        public DistinctElementFilter()
        {
            _keyProvider = new ElementCategoryFamilyAssemblyGroupKeyProvider();
        }

        public bool Belongs(Element item)
        {
            try
            {
                // Keys A, A, B give true, false, true. An exception from the provider yields false
                // and records nothing.
                string key = _keyProvider.Provide(item);
                // Если ключ ещё не был добавлен, добавляем его и возвращаем true
                if (_seenKeys.Add(key))
                {
                    return true;
                }
            }
            catch { }
            return false;
        }

        public void Reset()
        {
            // Сброс состояния фильтра
            _seenKeys = new HashSet<string>();
        }
    }
}
