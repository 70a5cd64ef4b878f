/*
 * Hosts the hierarchical mapping dialog, calling ViewLoaded on its DataContext once at first load
 * and closing with the given DialogResult when CloseView is called.
 */
using LanmeNo.Wpf.Extensions.Base;
using System.Windows;

namespace LanmeNo.CncWood.ExporterConfiguration.ExportConfigMapping
{
    /// <summary>
    /// Interaction logic for ExportConfigMappingWithHierarchyView.xaml
    /// </summary>
    public partial class ExportConfigMappingWithHierarchyView : Window
    {
        /// <summary>
        /// No DataContext is set here, so the caller must assign it before the window loads or
        /// ViewLoaded is never called.
        /// </summary>
        public ExportConfigMappingWithHierarchyView()
        {
            InitializeComponent();
            this.Loaded += this.MainView_Loaded;
        }

        private void MainView_Loaded(object sender, RoutedEventArgs e)
        {
            (DataContext as ViewModelBase)?.ViewLoaded();
            this.Loaded -= this.MainView_Loaded;
        }

        public void CloseView(bool b)
        {
            DialogResult = b;
            ((ViewModelBase)DataContext).Close -= CloseView;
            Close();
        }
    }
}
