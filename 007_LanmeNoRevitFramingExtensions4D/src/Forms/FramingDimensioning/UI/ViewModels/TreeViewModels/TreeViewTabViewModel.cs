/*
 * Describes one tab in the rule tree, carrying arbitrary Data, a display name and display flags.
 * Its add and remove commands are created lazily on first access. They pass the tab's Rule, not
 * the command parameter, to AddTabAction or RemoveTabAction.
 */
using LanmeNo.CommonControls.UI.TreeConfiguration.Classes.Interfaces;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.Rule;
using LanmeNo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.Base;
using LanmeNo.Wpf.Extensions.Base;
using LanmeNo.Wpf.Extensions.EventsHandlers.WeakAction;
using System.Windows.Input;

namespace LanmeNo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ViewModels.TreeViewModels
{
    public class TreeViewTabViewModel: ViewModelBaseForDetails, ITreeViewTabProvider
    {
     

        private ICommand _addTabCommand;
        private ICommand _removeTabCommand;
        public TreeViewTabViewModel(object data, string displayName)
        {
            Data = data;
            DisplayName = displayName;
            Initialize();
        }

        public object Data { get; set; }
        public string DisplayName { get; set; }
        public bool IsVisible { get; set; }
        public string TabInnerImage { get; set; }
        public string TabOutterImage { get; set; }
        public string TAG { get; set; }
        public bool ShowNotificationCircle { get; set; }

        public WeakAction<MeasureRule> AddTabAction { get; set; }
        public WeakAction<MeasureRule> RemoveTabAction { get; set; }

        public ICommand AddTabCommand
        {
            get
            {
                // The command is created once and then reused; assigning through the setter
                // replaces it, and a null assignment makes the next get create a fresh one.
                if(_addTabCommand == null)
                {
                    _addTabCommand = new RelayCommandWithRS(
                        exec: (param) => AddTab(param)
                        );
                }
                return _addTabCommand;
            }
            set
            {
                _addTabCommand = value;
            }
        }
        public ICommand RemoveTabCommand
        {
            get
            {
                if (_removeTabCommand == null)
                {
                    _removeTabCommand = new RelayCommandWithRS(
                        exec: (param) => RemoveTab(param)
                        );
                }
                return _removeTabCommand;
            }
            set
            {
                _removeTabCommand = value;
            }
        }

        public MeasureRule Rule { get; set; }

        private void AddTab(object o)
        {
            // With no action assigned, nothing happens. Rule is passed as it is, so it is null
            // unless set beforehand.
            AddTabAction?.Execute(Rule);
        }
        private void RemoveTab(object o)
        {
            RemoveTabAction?.Execute(Rule);
        }

        private void Initialize()
        {
            // Tabs start visible; IsVisible has no change notification, so later changes are not
            // pushed to bindings.
            IsVisible = true;
        }
    }
}
