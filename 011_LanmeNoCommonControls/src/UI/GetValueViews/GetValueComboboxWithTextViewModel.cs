/*
 * Backs the small dialog that asks for a value: a text, a choice from a list, or both. The text can
 * be checked by a validation rule; the labels and the watermark say what is asked. OK closes the
 * dialog with true, Cancel with false; the caller then reads TextValue and SelectedItem.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Input;
using LanmeNo.Common.Model;
using LanmeNo.Wpf.Extensions.Base;

namespace LanmeNo.CommonControls.UI.GetValueViews
{
    public class GetValueComboboxWithTextViewModel<TText, TItem> : ViewModelBase
    {
        private TText _textValue;
        private DisplayModel<TItem> _selectedItem;

        private GetValueComboboxWithTextViewModel()
        {
            OkCommand = new RelayCommand(_ => CloseView(true));
            CancelCommand = new RelayCommand(_ => CloseView(false));
        }

        /// <summary>Asks for a text and for a choice among the items, the first chosen.</summary>
        public static GetValueComboboxWithTextViewModel<TText, TItem> Create(List<DisplayModel<TItem>> items)
        {
            return new GetValueComboboxWithTextViewModel<TText, TItem>
            {
                Items = items ?? new List<DisplayModel<TItem>>(),
                SelectedItem = items?.FirstOrDefault(),
                ShowText = true,
                ShowCombobox = true
            };
        }

        internal static GetValueComboboxWithTextViewModel<TText, TItem> CreateForText(TText value, ValidationRule rule)
        {
            return new GetValueComboboxWithTextViewModel<TText, TItem> { TextValue = value, TextValueValidation = rule, ShowText = true };
        }

        internal static GetValueComboboxWithTextViewModel<TText, TItem> CreateForSelection(List<DisplayModel<TItem>> items, DisplayModel<TItem> selected)
        {
            return new GetValueComboboxWithTextViewModel<TText, TItem>
            {
                Items = items ?? new List<DisplayModel<TItem>>(),
                SelectedItem = selected ?? items?.FirstOrDefault(),
                ShowCombobox = true
            };
        }

        public GetValueComboboxWithTextViewModel<TText, TItem> SetTextValueValidation(ValidationRule rule)
        {
            TextValueValidation = rule;
            return this;
        }

        public ICommand OkCommand { get; }
        public ICommand CancelCommand { get; }

        public List<DisplayModel<TItem>> Items { get; private set; } = new List<DisplayModel<TItem>>();
        public bool ShowText { get; private set; }
        public bool ShowCombobox { get; private set; }
        public ValidationRule TextValueValidation { get; private set; }

        public string TextValueLabel { get; set; }
        public string ComboboxLabel { get; set; }
        public string TextValueWatermark { get; set; }

        public TText TextValue
        {
            get => _textValue;
            set => SetProperty(ref _textValue, value);
        }

        public DisplayModel<TItem> SelectedItem
        {
            get => _selectedItem;
            set => SetProperty(ref _selectedItem, value);
        }
    }
}
