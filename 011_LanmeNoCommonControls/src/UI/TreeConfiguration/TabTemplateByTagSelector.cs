/*
 * Draws a tab's content of the tree configuration window with the data template whose resource key
 * is the tab's TAG, looked up from the tab control up to the window (whose resources the callers
 * fill with their tab templates).
 */
using System.Windows;
using System.Windows.Controls;
using LanmeNo.CommonControls.UI.TreeConfiguration.Classes.Interfaces;

namespace LanmeNo.CommonControls.UI.TreeConfiguration
{
    public class TabTemplateByTagSelector : DataTemplateSelector
    {
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            if (item is ITreeViewTabProvider tab && !string.IsNullOrEmpty(tab.TAG) && container is FrameworkElement element)
                return element.TryFindResource(tab.TAG) as DataTemplate;
            return base.SelectTemplate(item, container);
        }
    }
}
