/*
 * One item a combo box offers: the text shown and the value it stands for.
 */
namespace LanmeNo.Wpf.Extensions.ComiBoBoxes
{
    public class ComboBoxItemViewModel<T>
    {
        public ComboBoxItemViewModel(string displayName, T value)
        {
            DisplayName = displayName;
            Value = value;
        }

        public string DisplayName { get; }

        public T Value { get; }
    }
}
