/*
 * The content of one rule's tab in a node whose rules share their category and group: the tabs of
 * that rule's settings (its common settings and one per view). The rule's tab header is coloured
 * Active while any of its view tabs measures, else Inactive; MeasureSettingChanged recomputes it
 * when a measure setting is switched.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using LanmeNo.CommonControls.UI.TreeConfiguration.Classes;
using LanmeNo.CommonControls.UI.TreeConfiguration.Classes.Interfaces;
using LanmeNo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ViewModels;

namespace LanmeNo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.Factories.TreeViewFactories
{
    public class NestedTreeViewTabModel : ObservableCollection<ITreeViewTabProvider>
    {
        public NestedTreeViewTabModel(IEnumerable<ITreeViewTabProvider> tabs) : base(tabs)
        {
        }

        public CustomTabControlHeaderColor CustomTabHeaderColor
        {
            get
            {
                bool measures = this.Any(tab =>
                    (tab.Data as MeasureDetailsViewModel)?.CustomTabHeaderColor == CustomTabControlHeaderColor.Active ||
                    (tab.Data as NearestMeasureDetailsViewModel)?.CustomTabHeaderColor == CustomTabControlHeaderColor.Green);
                return measures ? CustomTabControlHeaderColor.Active : CustomTabControlHeaderColor.Inactive;
            }
        }

        public void MeasureSettingChanged(bool measure = false)
        {
            OnPropertyChanged(new PropertyChangedEventArgs(nameof(CustomTabHeaderColor)));
        }
    }
}
