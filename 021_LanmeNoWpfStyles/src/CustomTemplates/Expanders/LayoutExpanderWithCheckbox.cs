/*
 * Adds check-box state and visibility to LayoutExpander as dependency properties for its template
 * to bind. No code here reads or changes them.
 */
using System.Windows;

namespace LanmeNo.Wpf.Styles.CustomTemplates.Expanders
{
    public class LayoutExpanderWithCheckbox : LayoutExpander
    {
        /// <summary>
        /// Registered without metadata, so the value starts false, and CheckboxVisibility starts at
        /// Visible.
        /// </summary>
        public static DependencyProperty CheckboxIsCheckedProperty =
            DependencyProperty.Register(nameof(CheckboxIsChecked), typeof(bool), typeof(LayoutExpanderWithCheckbox));

        public bool CheckboxIsChecked
        {
            get { return (bool)GetValue(CheckboxIsCheckedProperty); }
            set { SetValue(CheckboxIsCheckedProperty, value); }
        }
        
        public static DependencyProperty CheckboxVisibilityProperty =
            DependencyProperty.Register(nameof(CheckboxVisibility), typeof(Visibility), typeof(LayoutExpanderWithCheckbox));

        public Visibility CheckboxVisibility
        {
            get { return (Visibility)GetValue(CheckboxVisibilityProperty); }
            set { SetValue(CheckboxVisibilityProperty, value); }
        }
        
        
        /// <summary>
        /// The body is empty, but the base constructor still runs first and applies the theme
        /// spacing to ContentMargin.
        /// </summary>
        public LayoutExpanderWithCheckbox()
        {
        }
    }
}
