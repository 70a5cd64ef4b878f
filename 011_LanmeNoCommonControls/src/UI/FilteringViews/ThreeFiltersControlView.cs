/*
 * The view of three filters (FilteringBy3ViewModel's Filter1..Filter3) one under the other, shown by
 * the windows whose view model holds them as FilterVm. Plain: each filter is presented by whatever
 * data template the window has for it. Written from its user (SelectAreaCalculationMethod.xaml).
 */
using System.Windows.Controls;
using System.Windows.Data;

namespace LanmeNo.CommonControls.UI.FilteringViews
{
    public class ThreeFiltersControlView : UserControl
    {
        public ThreeFiltersControlView()
        {
            var panel = new StackPanel();
            foreach (string filter in new[] { "Filter1", "Filter2", "Filter3" })
            {
                var presenter = new ContentPresenter();
                presenter.SetBinding(ContentPresenter.ContentProperty, new Binding("FilterVm." + filter));
                panel.Children.Add(presenter);
            }
            Content = panel;
        }
    }
}
