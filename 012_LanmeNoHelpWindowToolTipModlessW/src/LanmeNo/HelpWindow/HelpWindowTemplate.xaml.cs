/*
 * Code-behind for the resource dictionary that holds the window chrome template. Each handler
 * finds the window the template was applied to through the clicked element's TemplatedParent, then
 * acts on that window. Close, maximize/restore and minimize change the window directly, and the
 * theme button swaps light and dark for the whole application. The help and sync buttons reach the
 * rest of the help feature only by publishing events on the shared global event aggregator.
 */
using System.Windows;
using System.Windows.Controls;
using LanmeNo.HelpWindow.Events;
using LanmeNo.HelpWindow.ToolTipModlessWindow;
using LanmeNo.Wpf.Common;
using LanmeNo.Wpf.Styles;
using Prism.Events;

namespace LanmeNo.HelpWindow
{
    public partial class HelpWindowTemplate : ResourceDictionary
    {
        private IEventAggregator _eventAggregator;

        public HelpWindowTemplate()
        {
            InitializeComponent();
            // This is the same global aggregator that HelpWindowBase and the help view model
            // subscribe on, so events published here reach them.
            _eventAggregator = EventAggregatorProvider.GetGlobalEventAggregator();
        }

        private void OnCloseClick(object sender, RoutedEventArgs e)
        {
            var helpWindowBase = ((FrameworkElement) sender).TemplatedParent as Window;
            helpWindowBase.Close();
        }

        private void OnMaximizeRestoreClick(object sender, RoutedEventArgs e)
        {
            var helpWindowBase = ((FrameworkElement) sender).TemplatedParent as Window;
            // Normal goes to Maximized; any other state, including Minimized, goes back to Normal.
            if (helpWindowBase.WindowState == WindowState.Normal)
            {
                helpWindowBase.WindowState = WindowState.Maximized;
            }
            else
            {
                helpWindowBase.WindowState = WindowState.Normal;
            }
        }

        private void OnMinimizeClick(object sender, RoutedEventArgs e)
        {
            var helpWindowBase = ((FrameworkElement) sender).TemplatedParent as Window;
            helpWindowBase.WindowState = WindowState.Minimized;
        }

        private void OnThemeClick(object sender, RoutedEventArgs e)
        {
            Theme.LoadThemeType(Theme.ThemeType == ThemeType.Light ? ThemeType.Dark : ThemeType.Light);
        }

        private void OnHelpClick(object sender, RoutedEventArgs e)
        {
            // The help button is expected only in templates of HelpWindowBase windows. The payload
            // carries that window's Guid, so only the window whose button was pressed reacts.
            var helpWindowBase = (HelpWindowBase) ((FrameworkElement) sender).TemplatedParent;
            if (helpWindowBase != null)
                _eventAggregator.GetEvent<PressWindowsChromeHelpButtonEvent>().Publish(
                    new PressWindowsChromeHelpButtonPayload
                    {
                        ViewId = helpWindowBase.Guid,
                        FormFunctionName = helpWindowBase.FormFunctionName
                    });
        }

        private void OnSyncClick(object sender, RoutedEventArgs e)
        {
            // Synchronization starts only after a Yes answer; the help view model does the
            // download when it receives the event.
            var result = MessageBox.Show("Are you sure you want to synchronize e-help content?", "E-Helps Synchronization", MessageBoxButton.YesNo, MessageBoxImage.None);
            if (result == MessageBoxResult.Yes)
            {
                _eventAggregator.GetEvent<PressWindowsChromeSyncButtonEvent>().Publish();
            }
            
        }
    }
}
