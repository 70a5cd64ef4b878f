/*
 * Dialog window that binds to a closable view model and closes when the view model asks it to.
 */
using LanmeNo.Common.UI.ViewInitialization;
using System.Windows;

namespace LanmeNo.Revit.FramingDimensioning.UI.View.MessageView
{
    public partial class GetValueView : Window
    {
        public GetValueView(IClosableViewModel viewModel)
        {
            this.InitializeComponent();
            this.DataContext = viewModel;
            // Subscribes before the window is shown, so a close request from the view model
            // reaches the window.
            viewModel.Close += CloseView;
        }

        /// <summary>
        /// The initializer runs after the data context and close handler are set, and it is skipped
        /// when the initializer is null.
        /// </summary>
        public GetValueView(IClosableViewModel viewModel, IViewInitializer viewInitializer) : this(viewModel)
        {
            viewInitializer?.InitializeView(this);
        }

        /// <summary>
        /// Setting DialogResult needs the window to have been opened with ShowDialog; WPF throws
        /// otherwise.
        /// </summary>
        private void CloseView(bool value)
        {
            this.DialogResult = value;
            this.Close();
        }
    }
}
