/*
 * Code-behind for the frame elements configuration control. The constructor logs any failure of
 * InitializeComponent to the trace before rethrowing, and a text-input handler blocks non-digit
 * characters.
 */
namespace LanmeNo.CncWood.ExporterConfiguration.ExportedFrameSetup
{
    using LanmeNo.Wpf.Extensions.Base;
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.Text.RegularExpressions;

    /// <summary>
    /// Interaction logic for FrameElementsConfigurationView.xaml
    /// </summary>
    public partial class FrameElementsConfigurationView : UserControl
    {
        public FrameElementsConfigurationView()
        {
            try
            {
                InitializeComponent();
            }
            catch (Exception e)
            {
                System.Diagnostics.Trace.TraceError(e.ToString());
                throw;
            }
        }

        /// <summary>
        /// Accepts only digits as text input over a TextBox
        /// </summary>
        private void NumberValidationTextBox(object sender, TextCompositionEventArgs e)
        {
            try
            {
                // Matches any run of characters other than 0-9, and a match sets Handled and
                // blocks the input. So "7" passes, while "-", "." or "a" are rejected.
                Regex regex = new Regex("[^0-9]+");
                e.Handled = regex.IsMatch(e.Text);
            }
            catch
            {
                e.Handled = false;
            }
        }
    }
}
