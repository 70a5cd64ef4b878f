/*
 * Asks for a value by a choice from a list.
 */
using System.Collections.Generic;
using LanmeNo.Common.Model;

namespace LanmeNo.CommonControls.UI.GetValueViews
{
    public static class GetValueBySelection<T>
    {
        /// <summary>The selected item is chosen at first; the first item when none is given.</summary>
        public static GetValueComboboxWithTextViewModel<T, T> Create(List<DisplayModel<T>> items, DisplayModel<T> selected)
        {
            return GetValueComboboxWithTextViewModel<T, T>.CreateForSelection(items, selected);
        }
    }
}
