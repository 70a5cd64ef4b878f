/*
 * Orders InsertedRulesList entries by their rule's SelectedTabIndex from highest to lowest. For
 * example, indexes 0, 2, 1 sort to 2, 1, 0.
 */
using System.Collections.Generic;

namespace LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.Model
{
    public class SortByTabIndex : IComparer<InsertedRulesList>
    {
        public int Compare(InsertedRulesList a, InsertedRulesList b)
        {
            if (a.Rule.SelectedTabIndex < b.Rule.SelectedTabIndex)
            {
                return 1;
            }
            else if (a.Rule.SelectedTabIndex > b.Rule.SelectedTabIndex)
            {
                return -1;
            }

            return 0;
        }
    }
}
