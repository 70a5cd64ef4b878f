/*
 * A checkable item of a multi-select list: the item, whether it is ticked, the name the list
 * shows for it and the key of its tooltip text. A change of the tick or of the name is announced
 * to the view.
 */
using LanmeNo.Wpf.Extensions.Base;

namespace LanmeNo.Revit.FramingExtensions4D;

public class MultiSelectItemModel<T> : SelectItemModel<T>
{
    private string _displayName;

    public MultiSelectItemModel()
    {
    }

    public MultiSelectItemModel(bool isSelected, string displayName, T item) : base(item, isSelected)
    {
        _displayName = displayName;
    }

    public string DisplayName
    {
        get => _displayName;
        set => SetProperty(ref _displayName, value);
    }

    public string TooltipKey { get; set; }
}
