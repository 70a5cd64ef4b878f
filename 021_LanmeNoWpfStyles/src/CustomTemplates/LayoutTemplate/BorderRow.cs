/*
 * Provides a grid row that collapses to zero height whenever either of two switches marks it
 * hidden. A change to Visible or Visibility runs one shared callback that re-coerces the inherited
 * Height and MinHeight. The coercion callbacks return zero while the row is hidden and the
 * requested value otherwise, so showing the row again restores the height that was set.
 */
using System.Windows;
using System.Windows.Controls;

namespace LanmeNo.Wpf.Styles.CustomTemplates.LayoutTemplate;

public class BorderRow : RowDefinition
{
    #region Variables
    public static DependencyProperty BorderRowVisibleProperty;
    public static DependencyProperty BorderRowVisibilityProperty;
    #endregion

    #region Properties

    public bool Visible
    {
        get => (bool)GetValue(BorderRowVisibleProperty);
        set => SetValue(BorderRowVisibleProperty, value);
    }

    public Visibility Visibility
    {
        get => (Visibility)GetValue(BorderRowVisibilityProperty);
        set => SetValue(BorderRowVisibilityProperty, value);
    }

    #endregion

    #region Constructors

    static BorderRow()
    {
        BorderRowVisibleProperty =
            DependencyProperty.Register("Visible", typeof(bool), typeof(BorderRow),
                new PropertyMetadata(true,
                    OnVisibleChanged));

        BorderRowVisibilityProperty =
            DependencyProperty.Register("Visibility", typeof(Visibility), typeof(BorderRow),
                new PropertyMetadata(Visibility.Visible,
                    OnVisibleChanged));

        // Default height is a fixed pixel GridLength equal to the theme's border thickness, and
        // the coercion callback runs each time Height is evaluated.
        HeightProperty.OverrideMetadata(typeof(BorderRow),
            new FrameworkPropertyMetadata(new GridLength(CommonTheme.BorderDefaultThickness),
                null,
                CoerceHeight));

        MinHeightProperty.OverrideMetadata(typeof(BorderRow),
            new FrameworkPropertyMetadata(0d,
                null,
                CoerceMinHeight));
    }
    #endregion

    #region Methods

    /// <summary>
    /// These static helpers set and read the same properties through any DependencyObject
    /// reference.
    /// </summary>
    public static void SetVisible(DependencyObject obj,
        bool nVisible)
    {
        obj.SetValue(BorderRowVisibleProperty, nVisible);
    }
    public static bool GetVisible(DependencyObject obj)
    {
        return (bool)obj.GetValue(BorderRowVisibleProperty);
    }

    public static void SetVisibility(DependencyObject obj,
        Visibility nVisible)
    {
        obj.SetValue(BorderRowVisibilityProperty, nVisible);
    }
    public static Visibility GetVisibility(DependencyObject obj)
    {
        return (Visibility)obj.GetValue(BorderRowVisibilityProperty);
    }

    /// <summary>
    /// Coercion normally runs only when Height or MinHeight themselves change, so a flag change has
    /// to force both to be coerced again.
    /// </summary>
    private static void OnVisibleChanged(DependencyObject obj,
        DependencyPropertyChangedEventArgs e)
    {
        obj.CoerceValue(HeightProperty);
        obj.CoerceValue(MinHeightProperty);
    }
    private static object CoerceHeight(DependencyObject obj,
        object nValue)
    {
        // Either switch hides the row: Visible false, or Visibility Hidden or Collapsed. For
        // example, Visible true with Visibility Collapsed still yields GridLength(0).
        return ! ((BorderRow)obj).Visible || ((BorderRow)obj).Visibility != Visibility.Visible
            ? new GridLength(0d)
            : nValue;
    }
    /// <summary>
    /// MinHeight is zeroed as well, because a nonzero minimum would keep a hidden row open despite
    /// its zero Height.
    /// </summary>
    private static object CoerceMinHeight(DependencyObject obj,
        object nValue)
    {
        return ! ((BorderRow)obj).Visible || ((BorderRow)obj).Visibility != Visibility.Visible
            ? 0d
            : nValue;
    }
    #endregion
}
