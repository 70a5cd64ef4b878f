/*
 * Supplies grid column and row definitions that act as fixed-size spacers and can be switched off
 * so that they take no space. Each of the four types registers its own Visible and Visibility
 * dependency properties, and each overrides the Width or Height and MinWidth or MinHeight metadata
 * with a coercion callback. The default size comes from CommonTheme, DefaultSpacing for the plain
 * spacers and MainSpacing for the Main ones. A change to either visibility property calls a
 * handler that re-coerces both size properties. The coercion then returns zero while the spacer is
 * hidden, and hands back the unchanged stored size once it is shown again.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace LanmeNo.Wpf.Styles.CustomTemplates.LayoutTemplate
{
    /// <summary>
    /// Grid column spacer whose default width is the theme's default spacing. It collapses to zero
    /// width when Visible is false or Visibility is anything other than Visible, so setting either
    /// one hides it.
    /// </summary>
    public class SpacingColumn : ColumnDefinition
    {

        /// <summary>
        /// Assigned in SetColumnVisibilityProperties from the static constructor, so it is set
        /// before any instance exists and before any coercion callback reads it.
        /// </summary>
        public static DependencyProperty SpacingColumnVisibleProperty;

        public bool Visible
        {
            get => (bool)GetValue(SpacingColumnVisibleProperty);
            set => SetValue(SpacingColumnVisibleProperty, value);
        }

        /// <summary>
        /// A separate property from Visible, not UIElement.Visibility, which a ColumnDefinition
        /// lacks; Hidden and Collapsed both count as hidden here.
        /// </summary>
        public static DependencyProperty SpacingColumnVisibilityProperty;

        public Visibility Visibility
        {
            get => (Visibility)GetValue(SpacingColumnVisibilityProperty);
            set => SetValue(SpacingColumnVisibilityProperty, value);
        }

        /// <summary>
        /// Holds the width used as the Width default; the static constructor fills it with the
        /// theme's default spacing when it is still null.
        /// </summary>
        public static GridLength? DefaultWidthValue = null;

        /// <summary>
        /// Both visibility properties are registered first because CoerceWidth and CoerceMinWidth
        /// read them. The width metadata is then overridden with the chosen default.
        /// </summary>
        static SpacingColumn()
        {
            SetColumnVisibilityProperties();
            if (DefaultWidthValue == null)
                DefaultWidthValue = new GridLength(CommonTheme.DefaultSpacing);
            SetColumnWidthProperties(DefaultWidthValue.Value);
        }

        /// <summary>
        /// Attaches the coercion callbacks to SpacingColumn's Width and MinWidth. MinWidth defaults
        /// to 0 so that a hidden column cannot be held open by a minimum width.
        /// </summary>
        protected static void SetColumnWidthProperties(GridLength defaultValue)
        {
            WidthProperty.OverrideMetadata(typeof(SpacingColumn),
              new FrameworkPropertyMetadata(
                defaultValue, //default value
                null,
                CoerceWidth));

            MinWidthProperty.OverrideMetadata(typeof(SpacingColumn),
               new FrameworkPropertyMetadata(
                   0d, //default value
                   null,
                   CoerceMinWidth));
        }

        /// <summary>
        /// Both properties call OnVisibleChanged, so a change to either one recomputes the width.
        /// </summary>
        protected static void SetColumnVisibilityProperties()
        {
            SpacingColumnVisibleProperty = DependencyProperty.Register("Visible",
                typeof(bool),
                typeof(SpacingColumn),
                new PropertyMetadata(true, OnVisibleChanged));

            SpacingColumnVisibilityProperty = DependencyProperty.Register("Visibility",
                typeof(Visibility),
                typeof(SpacingColumn),
                new PropertyMetadata(Visibility.Visible, OnVisibleChanged));
        }

        /// <summary>
        /// Static accessors over the same registered property as the Visible instance property;
        /// they take any DependencyObject.
        /// </summary>
        public static void SetVisible(DependencyObject obj, bool nVisible)
        {
            obj.SetValue(SpacingColumnVisibleProperty, nVisible);
        }

        public static bool GetVisible(DependencyObject obj)
        {
            return (bool)obj.GetValue(SpacingColumnVisibleProperty);
        }

        public static void SetVisibility(DependencyObject obj, Visibility nVisible)
        {
            obj.SetValue(SpacingColumnVisibilityProperty, nVisible);
        }

        public static Visibility GetVisibility(DependencyObject obj)
        {
            return (Visibility)obj.GetValue(SpacingColumnVisibilityProperty);
        }

        /// <summary>
        /// Setting Visible or Visibility does not by itself re-evaluate Width, so both size
        /// properties are coerced again here to pick up the new state.
        /// </summary>
        public static void OnVisibleChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            obj.CoerceValue(WidthProperty);
            obj.CoerceValue(MinWidthProperty);
        }

        /// <summary>
        /// The property system keeps the stored Width as the base value and passes it in as nValue.
        /// For example, with Width 10: Visible=false gives 0, and Visible=true later returns 10
        /// again, because only the effective value was replaced.
        /// </summary>
        public static object CoerceWidth(DependencyObject obj, object nValue)
        {
            if (!((SpacingColumn)obj).Visible || ((SpacingColumn)obj).Visibility != Visibility.Visible)
            {
                return new GridLength(0d); // set
            }
            return nValue;
        }

        /// <summary>
        /// Forces MinWidth to 0 while hidden, since a positive minimum would stop the column from
        /// collapsing even with Width at 0.
        /// </summary>
        public static object CoerceMinWidth(DependencyObject obj, object nValue)
        {
            if (!((SpacingColumn)obj).Visible || ((SpacingColumn)obj).Visibility != Visibility.Visible)
            {
                return 0d;
            }
            return nValue;
        }
    }



    /// <summary>
    /// Same collapsing spacer as SpacingColumn, but its default width is CommonTheme.MainSpacing
    /// and all registration happens inline in its own static constructor.
    /// </summary>
    public class MainSpacingColumn : ColumnDefinition
    {
        public static DependencyProperty MainSpacingColumnVisibleProperty;

        public bool Visible
        {
            get => (bool)GetValue(MainSpacingColumnVisibleProperty);
            set => SetValue(MainSpacingColumnVisibleProperty, value);
        }

        public static DependencyProperty MainSpacingColumnVisibilityProperty;

        public Visibility Visibility
        {
            get => (Visibility)GetValue(MainSpacingColumnVisibilityProperty);
            set => SetValue(MainSpacingColumnVisibilityProperty, value);
        }

        /// <summary>
        /// Properties are registered on this type, so the names "Visible" and "Visibility" do not
        /// clash with SpacingColumn's registrations of the same names.
        /// </summary>
        static MainSpacingColumn()
        {
            MainSpacingColumnVisibleProperty = DependencyProperty.Register("Visible",
                typeof(bool),
                typeof(MainSpacingColumn),
                new PropertyMetadata(true, OnVisibleChanged));

            MainSpacingColumnVisibilityProperty = DependencyProperty.Register("Visibility",
                typeof(Visibility),
                typeof(MainSpacingColumn),
                new PropertyMetadata(Visibility.Visible, OnVisibleChanged));

            // The default width here is fixed at the theme's main spacing, with no overridable
            // static field.
            WidthProperty.OverrideMetadata(typeof(MainSpacingColumn),
              new FrameworkPropertyMetadata(
                  new GridLength(CommonTheme.MainSpacing),//default value
                  null,
                  CoerceWidth));

            MinWidthProperty.OverrideMetadata(typeof(MainSpacingColumn),
               new FrameworkPropertyMetadata(
                   0d, //default value
                   null,
                   CoerceMinWidth));
        }

        public static void SetVisible(DependencyObject obj, bool nVisible)
        {
            obj.SetValue(MainSpacingColumnVisibleProperty, nVisible);
        }

        public static bool GetVisible(DependencyObject obj)
        {
            return (bool)obj.GetValue(MainSpacingColumnVisibleProperty);
        }

        public static void SetVisibility(DependencyObject obj, Visibility nVisible)
        {
            obj.SetValue(MainSpacingColumnVisibilityProperty, nVisible);
        }

        public static Visibility GetVisibility(DependencyObject obj)
        {
            return (Visibility)obj.GetValue(MainSpacingColumnVisibilityProperty);
        }

        /// <summary>
        /// Re-coerces both Width and MinWidth so that a visibility change takes effect at once.
        /// </summary>
        private static void OnVisibleChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            obj.CoerceValue(WidthProperty);
            obj.CoerceValue(MinWidthProperty);
        }

        /// <summary>
        /// Returns a zero GridLength while hidden; otherwise it passes the stored width through
        /// unchanged.
        /// </summary>
        private static object CoerceWidth(DependencyObject obj, object nValue)
        {
            if (!((MainSpacingColumn)obj).Visible || ((MainSpacingColumn)obj).Visibility != Visibility.Visible)
            {
                return new GridLength(0d); // set
            }
            return nValue;
        }

        /// <summary>
        /// Zero minimum while hidden, so a minimum set in markup cannot keep the column open.
        /// </summary>
        private static object CoerceMinWidth(DependencyObject obj, object nValue)
        {
            if (!((MainSpacingColumn)obj).Visible || ((MainSpacingColumn)obj).Visibility != Visibility.Visible)
            {
                return 0d;
            }
            return nValue;
        }
    }

    #region Row

    /// <summary>
    /// Row counterpart of SpacingColumn. Its default height is CommonTheme.DefaultSpacing, and it
    /// collapses to zero height when either visibility property says hidden.
    /// </summary>
    public class SpacingRow : RowDefinition
    {
        #region Visible
        public static DependencyProperty SpacingRowVisibleProperty;

        public bool Visible
        {
            get => (bool)GetValue(SpacingRowVisibleProperty);
            set => SetValue(SpacingRowVisibleProperty, value);
        }
        #endregion

        #region Visibility
        public static DependencyProperty SpacingRowVisibilityProperty;

        public Visibility Visibility
        {
            get => (Visibility)GetValue(SpacingRowVisibilityProperty);
            set => SetValue(SpacingRowVisibilityProperty, value);
        }
        #endregion

        static SpacingRow()
        {
            SpacingRowVisibleProperty = DependencyProperty.Register("Visible",
                typeof(bool),
                typeof(SpacingRow),
                new PropertyMetadata(true, OnVisibleChanged));

            SpacingRowVisibilityProperty = DependencyProperty.Register("Visibility",
                typeof(Visibility),
                typeof(SpacingRow),
                new PropertyMetadata(Visibility.Visible, OnVisibleChanged));

            // Height gets the theme default and a coercion callback; MinHeight defaults to 0 and
            // is coerced to 0 while hidden.
            HeightProperty.OverrideMetadata(typeof(SpacingRow),
              new FrameworkPropertyMetadata(
                  new GridLength(CommonTheme.DefaultSpacing),//default value
                  null,
                  CoerceHeight));

            MinHeightProperty.OverrideMetadata(typeof(SpacingRow),
               new FrameworkPropertyMetadata(
                   0d, //default value
                   null,
                   CoerceMinHeight));
        }


        public static void SetVisible(DependencyObject obj, bool nVisible)
        {
            obj.SetValue(SpacingRowVisibleProperty, nVisible);
        }

        public static bool GetVisible(DependencyObject obj)
        {
            return (bool)obj.GetValue(SpacingRowVisibleProperty);
        }

        public static void SetVisibility(DependencyObject obj, Visibility nVisible)
        {
            obj.SetValue(SpacingRowVisibilityProperty, nVisible);
        }

        public static Visibility GetVisibility(DependencyObject obj)
        {
            return (Visibility)obj.GetValue(SpacingRowVisibilityProperty);
        }

        /// <summary>
        /// Changing either visibility property does not re-run height coercion on its own, so this
        /// handler triggers it for both properties.
        /// </summary>
        private static void OnVisibleChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            obj.CoerceValue(HeightProperty);
            obj.CoerceValue(MinHeightProperty);
        }

        /// <summary>
        /// Example: with Height 8 and Visibility Collapsed, the result is 0; after setting
        /// Visibility back to Visible, re-coercion returns the stored 8.
        /// </summary>
        private static object CoerceHeight(DependencyObject obj, object nValue)
        {
            if (!((SpacingRow)obj).Visible || ((SpacingRow)obj).Visibility != Visibility.Visible)
            {
                return new GridLength(0d); // set
            }
            return nValue;
        }

        /// <summary>
        /// Keeps a positive MinHeight from overriding the collapse while the row is hidden.
        /// </summary>
        private static object CoerceMinHeight(DependencyObject obj, object nValue)
        {
            if (!((SpacingRow)obj).Visible || ((SpacingRow)obj).Visibility != Visibility.Visible)
            {
                return 0d;
            }
            return nValue;
        }

    }


    /// <summary>
    /// Row spacer sized to CommonTheme.MainSpacing by default, with the same hide-to-zero behaviour
    /// as SpacingRow.
    /// </summary>
    public class MainSpacingRow : RowDefinition
    {
        public static DependencyProperty MainSpacingRowVisibleProperty;

        public bool Visible
        {
            get => (bool)GetValue(MainSpacingRowVisibleProperty);
            set => SetValue(MainSpacingRowVisibleProperty, value);
        }

        public static DependencyProperty MainSpacingRowVisibilityProperty;

        public Visibility Visibility
        {
            get => (Visibility)GetValue(MainSpacingRowVisibilityProperty);
            set => SetValue(MainSpacingRowVisibilityProperty, value);
        }

        static MainSpacingRow()
        {
            MainSpacingRowVisibleProperty = DependencyProperty.Register("Visible",
                typeof(bool),
                typeof(MainSpacingRow),
                new PropertyMetadata(true, OnVisibleChanged));

            MainSpacingRowVisibilityProperty = DependencyProperty.Register("Visibility",
                typeof(Visibility),
                typeof(MainSpacingRow),
                new PropertyMetadata(Visibility.Visible, OnVisibleChanged));

            // The default comes from the theme's main spacing; the coercion collapses the row to 0
            // whenever it is hidden.
            HeightProperty.OverrideMetadata(typeof(MainSpacingRow),
              new FrameworkPropertyMetadata(
                  new GridLength(CommonTheme.MainSpacing),//default value
                  null,
                  CoerceHeight));

            MinHeightProperty.OverrideMetadata(typeof(MainSpacingRow),
               new FrameworkPropertyMetadata(
                   0d, //default value
                   null,
                   CoerceMinHeight));
        }

        public static void SetVisible(DependencyObject obj, bool nVisible)
        {
            obj.SetValue(MainSpacingRowVisibleProperty, nVisible);
        }

        public static bool GetVisible(DependencyObject obj)
        {
            return (bool)obj.GetValue(MainSpacingRowVisibleProperty);
        }

        public static void SetVisibility(DependencyObject obj, Visibility nVisible)
        {
            obj.SetValue(MainSpacingRowVisibilityProperty, nVisible);
        }

        public static Visibility GetVisibility(DependencyObject obj)
        {
            return (Visibility)obj.GetValue(MainSpacingRowVisibilityProperty);
        }

        /// <summary>
        /// Re-evaluates Height and MinHeight after either visibility property changes.
        /// </summary>
        private static void OnVisibleChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            obj.CoerceValue(HeightProperty);
            obj.CoerceValue(MinHeightProperty);
        }

        /// <summary>
        /// Hidden means Visible is false or Visibility is not Visible; either condition alone
        /// yields zero height.
        /// </summary>
        private static object CoerceHeight(DependencyObject obj, object nValue)
        {
            if (!((MainSpacingRow)obj).Visible || ((MainSpacingRow)obj).Visibility != Visibility.Visible)
            {
                return new GridLength(0d); // set
            }
            return nValue;
        }

        /// <summary>
        /// MinHeight drops to 0 while hidden and returns to its stored value once visible.
        /// </summary>
        private static object CoerceMinHeight(DependencyObject obj, object nValue)
        {
            if (!((MainSpacingRow)obj).Visible || ((MainSpacingRow)obj).Visibility != Visibility.Visible)
            {
                return 0d;
            }
            return nValue;
        }
    }
    #endregion
}
