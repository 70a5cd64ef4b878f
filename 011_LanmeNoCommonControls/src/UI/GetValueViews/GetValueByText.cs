/*
 * Asks for a value by a text, checked by the given validation rule.
 */
using System.Windows.Controls;

namespace LanmeNo.CommonControls.UI.GetValueViews
{
    public static class GetValueByText<T>
    {
        public static GetValueComboboxWithTextViewModel<T, T> Create(T value, ValidationRule rule)
        {
            return GetValueComboboxWithTextViewModel<T, T>.CreateForText(value, rule);
        }
    }
}
