/*
 * A list of items to tick, shown as a two-column grid: the items (each with its display name and
 * whether it is selected) and the captions of the name column and of the tick column.
 */
using System.Collections.Generic;
using LanmeNo.Wpf.Extensions.Base;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Library
{
    public class MultiSelectItemsWithColumnCaptions<T> : BindableBase
    {
        private List<MultiSelectItemModel<T>> _items = new List<MultiSelectItemModel<T>>();
        private string _displayColumnCaption = string.Empty;
        private string _selectColumnCaption = string.Empty;

        public List<MultiSelectItemModel<T>> Items
        {
            get => _items;
            set => SetProperty(ref _items, value);
        }

        /// <summary>The caption of the column of item names.</summary>
        public string DisplayColumnCaption
        {
            get => _displayColumnCaption;
            set => SetProperty(ref _displayColumnCaption, value);
        }

        /// <summary>The caption of the column of tick boxes.</summary>
        public string SelectColumnCaption
        {
            get => _selectColumnCaption;
            set => SetProperty(ref _selectColumnCaption, value);
        }
    }
}
