/*
 * Walks the live Autodesk.Windows ribbon to reach ribbon items by id. GetRibbonItems lazily yields
 * items from every tab whose KeyTip is null, flattening row panels into their children and split
 * buttons into their entries; GetRibbonItem returns the first whose Id contains the given text.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Windows;

namespace LanmeNo.Revit.MenuBuilder.MenuExtensions
{
    public static class RevitRibbonExtensions
    {
        public static RibbonItem GetRibbonItem(string id)
        {
            // Substring match: an id like "Tool" also matches "ToolBox", and the first match in
            // walk order wins; null when none match.
            return GetRibbonItems().FirstOrDefault(ri => ri.Id.Contains(id));
        }

        public static IEnumerable<RibbonItem> GetRibbonItems()
        {
            foreach (RibbonTab tab in ComponentManager.Ribbon.Tabs)
            {
                if (tab.KeyTip == null)
                {
                    foreach (var panel in tab.Panels)
                    {
                        foreach (RibbonItem item in panel.Source.Items)
                        {
                            var rowPanel = item as Autodesk.Windows.RibbonRowPanel;

                            if (rowPanel != null)
                            {
                                foreach (RibbonItem ri in rowPanel.Items)
                                {
                                    // The split button itself is yielded before its entries.
                                    yield return ri;
                                    var splitButton = ri as Autodesk.Windows.RibbonSplitButton;

                                    if (splitButton != null)
                                    {
                                        foreach (RibbonItem spitItem in splitButton.Items)
                                        {
                                            yield return spitItem;
                                        }
                                    }
                                }
                            }
                            else
                            {
                                yield return item;
                            }
                        }
                    }
                }
            }
        }
    }
}
