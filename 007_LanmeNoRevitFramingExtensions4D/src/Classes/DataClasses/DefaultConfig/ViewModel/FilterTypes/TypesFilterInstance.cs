/*
 * Turns saved type-parameter rules into live filters and decides whether a framing element passes
 * them. GetTypesFilterInstance picks the plain or the additional-filter variant and gets it from
 * GlobalCache under the saved filter's uid. The constructor runs Init, which binds each saved rule
 * to a type parameter from GlobalBeamsCache, along with its value provider, criteria comparer and
 * value converters. AllowElement combines the bound rules by their position and BooleanOperation.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LanmeNo.Common.Filtering.Model;
using LanmeNo.CommonControls.Filtering.Implementations.Persistance;
using LanmeNo.Revit.FramingExtensions4D.Classes.Cache;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using Autodesk.Revit.DB;
using LanmeNo.BimCore.Filtering.FiltersBy;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.FilterTypes
{
    public class TypesFilterInstance
    {
        private readonly TypesFilter _typesFilter;
        /// <summary>
        /// Position matters here. AllowElement reads each entry's BooleanOperation as its link to
        /// the next entry, and it handles exactly three entries differently from any other count.
        /// </summary>
        public List<FilterInstance> Filters { get; set; } = new List<FilterInstance>();

        public TypesFilterInstance(TypesFilter typesFilter, Document doc)
        {
            _typesFilter = typesFilter;
            Init(doc);
        }

        /// <summary>
        /// A null filter gives a fresh, uncached instance with no rules, so it allows every
        /// element. Otherwise the cache is asked for the entry under the saved filter's uid, with a
        /// factory that builds the matching variant.
        /// </summary>
        public static TypesFilterInstance GetTypesFilterInstance(TypesFilter typesFilter, Document doc)
        {
            if (typesFilter == null)
            {
                return new TypesFilterInstance(null, doc);
            }

            if (typesFilter is TypesFilterWithAdditionalFilter)
            {
                var filterWithAdditionalFilter = typesFilter as TypesFilterWithAdditionalFilter;
                return GlobalCache.CacheManager.Get(typesFilter.GetUid(),
                    () => new TypesFilterInstanceWithAdditionalFilter(typesFilter, doc, filterWithAdditionalFilter.AdditionalFilter,
                        filterWithAdditionalFilter.UidPostfix));
            }

            return GlobalCache.CacheManager.Get(typesFilter.GetUid(), () => new TypesFilterInstance(typesFilter, doc));
        }

        private void Init(Document doc)
        {
            if (_typesFilter?.Filters != null)
            {
                var parameters = GLOBAL_SETTINGS.GlobalBeamsCache.GetAllTypeParameters();
                foreach (var filter in _typesFilter?.Filters)
                {
                    // Rules are matched by comparing the parameter's definition name with
                    // FilterByGuid. A rule with no matching parameter is dropped. That lowers the
                    // count and can move AllowElement from the three-rule branch to the general
                    // one.
                    var parameter = parameters.Find(x => x.Definition.Name == filter.FilterByGuid);
                    if (parameter != null)
                    {
                        // List.Find returns null when no criteria has the saved
                        // FilterCriteriaGuid, so CriteriaComparer can be null here.
                        var filterInstance = new FilterInstance(filter)
                        {
                            ValueProvider = ElementFilterByFactory.GetValueProvider(parameter),
                            CriteriaComparer = ElementFilterByFactory.GetCriterias(parameter.StorageType, parameter.Definition.GetDataType()).Find(x => x.Guid == filter.FilterCriteriaGuid),
                            CriteriaValueConverterToApi = ElementFilterByFactory.GetValueConverterToApi(doc, parameter),
                            CriteriaValueConverterFromApi = ElementFilterByFactory.GetValueConverterFromApi(doc, parameter),
                        };
                        Filters.Add(filterInstance);
                    }
                }
            }
        }

        public virtual bool AllowElement(Element element)
        {
            if (Filters.Any())
            {
                // Three rules are grouped as first op (second op third), where op is each rule's
                // own BooleanOperation. For example, results true, false, true with And then Or
                // give true And (false Or true), which is true.
                if (Filters.Count == 3)
                {
                    bool filter1Result = Filters[0].AllowElement(element);
                    bool filter2Result = Filters[1].AllowElement(element);
                    bool filter3Result = Filters[2].AllowElement(element);

                    // These flags mark slots whose FilterByGuid is the empty constant, so their
                    // results can be set aside in the Or cases below.
                    bool relationWithFilter1 = Filters[0].FilterByGuid == FilterByConstants.EmptyFilterByGuid;
                    bool relationWithFilter2 = Filters[1].FilterByGuid == FilterByConstants.EmptyFilterByGuid;
                    bool relationWithFilter3 = Filters[2].FilterByGuid == FilterByConstants.EmptyFilterByGuid;

                    bool filter2And3Result;
                    if (Filters[1].BooleanOperation == FilterBooleanOperation.And)
                    {
                        filter2And3Result = filter2Result && filter3Result;
                    }
                    else if (relationWithFilter3)
                    {
                        filter2And3Result = filter2Result;
                    }
                    else if (relationWithFilter2)
                    {
                        filter2And3Result = filter3Result;
                    }
                    else
                    {
                        filter2And3Result = filter2Result || filter3Result;
                    }

                    // When both later slots are empty and the first link is Or, the group is
                    // forced false, so the first rule decides alone.
                    if (relationWithFilter2 && relationWithFilter3 && Filters[0].BooleanOperation == FilterBooleanOperation.Or)
                    {
                        filter2And3Result = false;
                    }

                    // When the first slot is empty, the first link is Or and a later rule is set,
                    // the first result is forced false, so only the group decides.
                    if (relationWithFilter1 && !(relationWithFilter2 && relationWithFilter3) && Filters[0].BooleanOperation == FilterBooleanOperation.Or)
                    {
                        filter1Result = false;
                    }

                    if (Filters[0].BooleanOperation == FilterBooleanOperation.And)
                    {
                        return filter2And3Result && filter1Result;
                    }

                    return filter2And3Result || filter1Result;
                }
                else
                {
                    // For any other count, consecutive rules linked by Or are folded into one
                    // result, and every folded result must be true. For example, four rules false,
                    // true, true, false with ops Or, And, And give (false Or true), true, false,
                    // so the answer is false.
                    var results = new List<bool>();
                    for (int i = 0; i < Filters.Count; i++)
                    {
                        bool result = Filters[i].AllowElement(element);
                        if (Filters[i].BooleanOperation == FilterBooleanOperation.Or)
                        {
                            // When the last rule carries Or, the step past the end throws, and the
                            // empty catch keeps the result gathered so far.
                            try
                            {
                                do
                                {
                                    i++;
                                    result = result || Filters[i].AllowElement(element);
                                }
                                while (i < Filters.Count - 1 && Filters[i].BooleanOperation == FilterBooleanOperation.Or);
                            }
                            catch
                            {
                            }
                        }
                        results.Add(result);
                    }

                    return results.All(x => x);
                }
            }

            // With no bound rules, every element passes.
            return true;
        }


        /// <summary>
        /// Concatenates the bound rules' uids in order, so the result is empty when no rule was
        /// bound.
        /// </summary>
        public virtual string GetUid()
        {
            string uid = string.Empty;
            foreach (var filter in Filters)
            {
                uid = uid + filter.GetUid();
            }

            return uid;
        }
    }
}
