/*
 * Extends Expander with visibility and margin dependency properties that nothing here reads; they
 * take effect only through the style keyed to this type. Each instance starts with the theme's
 * main spacing as its content margin.
 */
using System.Windows;
using System.Windows.Controls;

namespace LanmeNo.Wpf.Styles.CustomTemplates.Expanders
{
    public class LayoutExpander : Expander
    {
        /// <summary>
        /// Both visibility properties are registered without metadata, so they default to
        /// Visibility.Visible, the enum's zero value.
        /// </summary>
        public Visibility ToggleButtonVisibility
        {
            get { return (Visibility)GetValue(ToggleButtonVisibilityProperty); }
            set { SetValue(ToggleButtonVisibilityProperty, value); }
        }

        public Visibility ContentVisibility
        {
            get { return (Visibility)GetValue(ContentVisibilityProperty); }
            set { SetValue(ContentVisibilityProperty, value); }
        }

        public Thickness ContentMargin
        {
            get { return (Thickness)GetValue(ContentMarginProperty); }
            set { SetValue(ContentMarginProperty, value); }
        }

        public static DependencyProperty ToggleButtonVisibilityProperty =
            DependencyProperty.Register(nameof(ToggleButtonVisibility), typeof(Visibility), typeof(LayoutExpander));

        public static DependencyProperty ContentVisibilityProperty =
            DependencyProperty.Register(nameof(ContentVisibility), typeof(Visibility), typeof(LayoutExpander));
        
        /// <summary>
        /// Without metadata an unset ContentMargin would be a zero Thickness; the constructor below
        /// replaces that default per instance.
        /// </summary>
        public static DependencyProperty ContentMarginProperty =
            DependencyProperty.Register(nameof(ContentMargin), typeof(Thickness), typeof(LayoutExpander));

        public LayoutExpander()
        {
            try
            {
                // This is a local value, and local values outrank style setters, so a style cannot
                // change this margin; only a binding or an assignment on the instance replaces it.
                // Any exception from the lookup or the cast ends in the catch and leaves the
                // margin at zero thickness.
                ContentMargin = (Thickness)Theme.GetResource(ThemeResourceKey.SpacingMain);
            }
            catch
            {
                //silence
            }
        }

        static LayoutExpander()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(LayoutExpander),
                new FrameworkPropertyMetadata(typeof(LayoutExpander)));
        }
    }
}
