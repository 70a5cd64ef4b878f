/*
 * Declares an ItemsControl subclass styled by the theme entry keyed to its type, with one extra
 * ThirdColumnVisibility property. Because it is registered without metadata, that property
 * defaults to Visible and runs no callback; the class itself never reads it.
 */
using System.Windows;

namespace LanmeNo.Wpf.Styles.CustomTemplates.LayoutTemplate;

public class ItemThreeColumns : System.Windows.Controls.ItemsControl
{
    #region Variables

    public static DependencyProperty ThirdColumnVisibilityProperty;
    #endregion
    #region Properties

    public Visibility ThirdColumnVisibility
    {
        get => (Visibility)GetValue(ThirdColumnVisibilityProperty);
        set => SetValue(ThirdColumnVisibilityProperty, value);
    }
    #endregion

    #region Constructors

    static ItemThreeColumns()
    {
        ThirdColumnVisibilityProperty =
            DependencyProperty.Register("ThirdColumnVisibility", typeof(Visibility), typeof(ItemThreeColumns));

        DefaultStyleKeyProperty.OverrideMetadata(typeof(ItemThreeColumns), new FrameworkPropertyMetadata(typeof(ItemThreeColumns)));
    }
    #endregion
}
