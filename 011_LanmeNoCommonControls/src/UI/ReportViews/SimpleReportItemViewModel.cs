/*
 * One line of a simple report shown after an export: the item it is about (the exporters pass an
 * empty one), a short description of what happened and the message itself (for example the path
 * of the file written). Written from its callers in 002 LanmeNo.CncUtils.
 */
using LanmeNo.Wpf.Extensions.Base;

namespace LanmeNo.CommonControls.UI.ReportViews
{
    public class SimpleReportItemViewModel : BindableBase
    {
        private string _itemName;
        private string _itemDescription;
        private string _message;

        public SimpleReportItemViewModel(string itemName, string itemDescription, string message)
        {
            _itemName = itemName;
            _itemDescription = itemDescription;
            _message = message;
        }

        public string ItemName
        {
            get => _itemName;
            set => SetProperty(ref _itemName, value);
        }

        public string ItemDescription
        {
            get => _itemDescription;
            set => SetProperty(ref _itemDescription, value);
        }

        public string Message
        {
            get => _message;
            set => SetProperty(ref _message, value);
        }
    }
}
