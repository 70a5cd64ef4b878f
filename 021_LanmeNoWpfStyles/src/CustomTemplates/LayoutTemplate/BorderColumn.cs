/*
 * A grid column that collapses to zero width whenever Visible is false or Visibility is anything
 * but Visible. A change to either property re-runs the coercion of Width and MinWidth. While
 * hidden, the coercion returns zero; otherwise it returns the set value. Because coercion keeps
 * the set value, a column with Width 5 shows 0 when hidden and 5 again when shown.
 */
using System.Windows;
using System.Windows.Controls;

namespace LanmeNo.Wpf.Styles.CustomTemplates.LayoutTemplate
{
    public class BorderColumn : ColumnDefinition
    {
        public static DependencyProperty BorderColumnVisibleProperty;
        public static DependencyProperty BorderColumnVisibilityProperty;



        public bool Visible
        {
            get { return (bool) GetValue(BorderColumnVisibleProperty); }
            set { SetValue(BorderColumnVisibleProperty, value); }
        }
        /// <summary>
        /// Hidden collapses the column just as Collapsed does.
        /// </summary>
        public Visibility Visibility
        {
            get { return (Visibility)GetValue(BorderColumnVisibilityProperty); }
            set { SetValue(BorderColumnVisibilityProperty, value); }
        }

        static BorderColumn()
        {
            BorderColumnVisibleProperty = DependencyProperty.Register("Visible", typeof(bool), typeof(BorderColumn),
                new PropertyMetadata(true, OnVisibleChanged));
            BorderColumnVisibilityProperty = DependencyProperty.Register("Visibility", typeof(Visibility), typeof(BorderColumn),
                new PropertyMetadata(Visibility.Visible, OnVisibleChanged));

            // The default width is CommonTheme.BorderDefaultThickness, and it is coerced like any
            // set width.
            WidthProperty.OverrideMetadata(typeof(BorderColumn),
                new FrameworkPropertyMetadata(new GridLength(CommonTheme.BorderDefaultThickness), null, CoerceWidth));

            // MinWidth is coerced too because the grid gives a column at least its MinWidth, which
            // would otherwise keep a hidden column open.
            MinWidthProperty.OverrideMetadata(typeof(BorderColumn),
                new FrameworkPropertyMetadata(0.0, null, CoerceMinWidth));
        }



        /// <summary>
        /// These static accessors work on the same Visible and Visibility properties as the
        /// instance ones.
        /// </summary>
        public static void SetVisible(DependencyObject obj, bool nVisible)
        {
            obj.SetValue(BorderColumnVisibleProperty, nVisible);
        }

        public static bool GetVisible(DependencyObject obj)
        {
            return (bool)obj.GetValue(BorderColumnVisibleProperty);
        }

        public static void SetVisibility(DependencyObject obj, Visibility nVisible)
        {
            obj.SetValue(BorderColumnVisibilityProperty, nVisible);
        }

        public static Visibility GetVisibility(DependencyObject obj)
        {
            return (Visibility)obj.GetValue(BorderColumnVisibilityProperty);
        }

        /// <summary>
        /// Both properties share this callback, so each coercion sees the latest values of both.
        /// </summary>
        public static void OnVisibleChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            obj.CoerceValue(WidthProperty);
            obj.CoerceValue(MinWidthProperty);
        }

        public static object CoerceWidth(DependencyObject obj, object nValue)
        {
            if (!((BorderColumn)obj).Visible || ((BorderColumn)obj).Visibility != Visibility.Visible)
                return new GridLength(0);
            return nValue;
        }

        public static object CoerceMinWidth(DependencyObject obj, object nValue)
        {
            if (!((BorderColumn)obj).Visible || ((BorderColumn)obj).Visibility != Visibility.Visible)
                return 0.0;
            return nValue;
        }
    }
}
