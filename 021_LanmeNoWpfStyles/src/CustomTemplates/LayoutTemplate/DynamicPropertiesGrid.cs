/*
 * Declares a ListBox subclass whose look comes from a theme style keyed to its type. It adds a
 * NoScroll flag, false by default, which no code in the class itself reads.
 */
using System.Windows;
using System.Windows.Controls;

namespace LanmeNo.Wpf.Styles.CustomTemplates.LayoutTemplate;

public class DynamicPropertiesGrid : ListBox
{
    #region Variables

    public static readonly DependencyProperty NoScrollProperty;
    #endregion
    #region Properties

    public bool NoScroll
    {
        get => (bool)GetValue(NoScrollProperty);
        set => SetValue(NoScrollProperty, value);
    }
    #endregion

    #region Constructors

    static DynamicPropertiesGrid()
    {
        NoScrollProperty =
            DependencyProperty.Register("NoScroll", typeof(bool), typeof(DynamicPropertiesGrid),
                new PropertyMetadata(false));

        DefaultStyleKeyProperty.OverrideMetadata(typeof(DynamicPropertiesGrid), new FrameworkPropertyMetadata(typeof(DynamicPropertiesGrid)));
    }
    #endregion
}
