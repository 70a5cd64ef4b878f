/*
 * How the smart details configuration window filters the rules it lists: when
 * ShowOnlyNodesWithInsertDetails is set, only the rules that insert details are shown.
 */
using LanmeNo.Wpf.Extensions.Base;

namespace LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.VM
{
    public class FilterSmartDetailsTreeViewModel : BindableBase
    {
        private bool _showOnlyNodesWithInsertDetails;

        public bool ShowOnlyNodesWithInsertDetails
        {
            get => _showOnlyNodesWithInsertDetails;
            set => SetProperty(ref _showOnlyNodesWithInsertDetails, value);
        }
    }
}
