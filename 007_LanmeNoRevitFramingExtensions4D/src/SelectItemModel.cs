/*
 * An item with a selection flag, as lists of checkable choices keep it; a change of the flag is
 * announced to the view. The parameterless constructor is there for the XML serializer.
 */
using LanmeNo.Wpf.Extensions.Base;

namespace LanmeNo.Revit.FramingExtensions4D;

public class SelectItemModel<T> : BindableBase
{
    private bool _isSelected;

    public SelectItemModel()
    {
    }

    public SelectItemModel(T item, bool isSelected)
    {
        Item = item;
        _isSelected = isSelected;
    }

    public T Item { get; set; }

    public bool IsSelected
    {
        get => _isSelected;
        set => SetProperty(ref _isSelected, value);
    }
}
