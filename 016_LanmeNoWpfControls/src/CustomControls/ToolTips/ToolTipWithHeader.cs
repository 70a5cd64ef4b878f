/*
 * Extends the standard ToolTip with header text and a help label visibility. Both are dependency
 * properties, so they can be set in XAML, styled and bound.
 */
using System.Windows;
using System.Windows.Controls;

namespace LanmeNo.Wpf.Controls.CustomControls.ToolTips
{
    public class ToolTipWithHeader : ToolTip
    {
        #region Properties
        public string ToolTipHeader
        {
            get => (string)GetValue(ToolTipHeaderDependencyProperty);
            set => SetValue(ToolTipHeaderDependencyProperty, value);
        }

        public Visibility HelpLabelVisibility
        {
            get => (Visibility)GetValue(HelpLabelVisibilityProperty);
            set => SetValue(HelpLabelVisibilityProperty, value);
        }
        #endregion Properties

        #region Dependency Properties
        /// <summary>
        /// Registered under the name ToolTipHeader, which is the name XAML and bindings use, not
        /// the field's name.
        /// </summary>
        public static readonly DependencyProperty ToolTipHeaderDependencyProperty = DependencyProperty.Register(
            nameof(ToolTipHeader),
            typeof(string),
            typeof(ToolTipWithHeader),
            new PropertyMetadata(string.Empty));

        /// <summary>
        /// Defaults to Collapsed, so the help label stays hidden unless a caller sets it to
        /// Visible.
        /// </summary>
        public static readonly DependencyProperty HelpLabelVisibilityProperty = DependencyProperty.Register(
            nameof(HelpLabelVisibility),
            typeof(Visibility),
            typeof(ToolTipWithHeader),
            new FrameworkPropertyMetadata(Visibility.Collapsed));
        #endregion Dependency Properties
    }
}
