/*
 * Fills a tree node on its first expansion: the Loading placeholder is replaced by one child for
 * each value the grouping parameter takes among the node's elements, in natural order of the
 * value's text. A child matches its parent's filters and that value, starts with its parent's
 * check state, and gets a placeholder of its own for the next grouping parameter, if there is one.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Ac.Mui;
using LanmeNo.BimCore.Filtering;
using LanmeNo.BimCore.Models.BimElement;
using LanmeNo.BimCore.Models.Parameters;
using LanmeNo.Common.Excecutors.Interfaces;
using LanmeNo.Common.Filtering.Interfaces;
using LanmeNo.ElementExtentions;
using LanmeNo.Utilities.Comparers;
using Prism.Events;

namespace LanmeNo.BimTreeCore.Models.Tree
{
    public static class TreeNodeChildrenBuilder
    {
        public static void AddChildTreeNodes(TreeNodeVM parent, IParamInfo p, IEnumerable<IBimElement> elements,
            List<IParamInfo> groupingParameters, DocumentContainer docH, IExecutor<Action> taskExecutor, IEventAggregator eventAggregator)
        {
            // The placeholder carries the level of the children it stands for.
            int level = parent.TreeNodes.FirstOrDefault()?.Level ?? parent.Level + 1;
            var nextParameter = groupingParameters?.ElementAtOrDefault(level + 1);

            var children = new List<TreeNodeVM>();
            foreach (var group in elements.GroupBy(e => GetKey(p, e)).OrderBy(g => g.Key, new AlphanumComparatorIvariantCultureInfo<string>()))
            {
                string key = group.Key;
                var child = new TreeNodeVM(docH, taskExecutor, eventAggregator)
                {
                    Name = key.Length == 0 ? Localization.GetString("labelNoValue", "<No value>") : key,
                    Guid = parent.Guid + "|" + p.Uid + "=" + key,
                    Level = level,
                    P = p,
                    Filters = new List<IFilter<IBimElement>>(parent.Filters ?? new List<IFilter<IBimElement>>())
                    {
                        new PredicateIBimElemFilter(e => GetKey(p, e) == key, false)
                    },
                    NodeElements = group.ToList()
                };
                child.SetIsChecked(parent.IsChecked == true, false, false);

                if (nextParameter != null)
                {
                    child.TreeNodes.Add(TreeNodeVM.CreateDummyNode(level + 1, nextParameter, docH, taskExecutor, eventAggregator));
                }

                children.Add(child);
            }

            parent.TreeNodes = new ObservableCollection<TreeNodeVM>(children);
        }

        /// <summary>The parameter's value as displayed; empty when the element has none.</summary>
        private static string GetKey(IParamInfo p, IBimElement element)
        {
            return p[element, false, true, false]?.ToString() ?? string.Empty;
        }
    }
}
