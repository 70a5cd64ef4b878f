/*
 * Gives DataGrid its own default style key and two boolean dependency properties, both false by
 * default. Nothing in this class reads either property, so any effect comes from the style keyed
 * to this type.
 */
using System.Windows;

namespace LanmeNo.Wpf.Styles.CustomTemplates.DataGrids
{
    public class BaseDataGrid : System.Windows.Controls.DataGrid
    {
        public static readonly DependencyProperty NoScrollProperty =
            DependencyProperty.Register(nameof(NoScroll), typeof(bool), typeof(BaseDataGrid), new PropertyMetadata(false));

        /// <summary>
        /// This property is separate from DataGrid's HeadersVisibility. Nothing in this class links
        /// the two, so setting it alone does not change the built-in header setting.
        /// </summary>
        public static readonly DependencyProperty RowHeadersVisibleProperty =
            DependencyProperty.Register(nameof(RowHeadersVisible), typeof(bool), typeof(BaseDataGrid), new PropertyMetadata(false));

        public bool NoScroll
        {
            get { return (bool)GetValue(NoScrollProperty); }
            set { SetValue(NoScrollProperty, value); }
        }

        public bool RowHeadersVisible
        {
            get { return (bool)GetValue(RowHeadersVisibleProperty); }
            set { SetValue(RowHeadersVisibleProperty, value); }
        }

        static BaseDataGrid()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(BaseDataGrid), new FrameworkPropertyMetadata(typeof(BaseDataGrid)));
        }
    }
}
