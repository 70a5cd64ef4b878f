/*
 * WPF panel that lays out its children left to right in Columns equal-width cells and wraps to a
 * new row after each full row. Measure and arrange both take the row count as integer
 * Children.Count / Columns + 1 and split the height into that many rows. Changing Columns triggers
 * a fresh layout pass. Values below 1 are rejected by throwing.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace LanmeNo.Revit.FramingDimensioning.UI.Controls.LayoutControls
{
    public class ColumnStackPanel : Panel
    {
        public static DependencyProperty ColumnsProperty;

        static ColumnStackPanel()
        {
            Type type = typeof(ColumnStackPanel);

            // Default is one column; changes go through the callback for re-layout and through the
            // validator first.
            ColumnsProperty = DependencyProperty.Register("Columns", typeof(int), type,
                new PropertyMetadata(1, new PropertyChangedCallback(ColumnsPropertyCallback)),
                new ValidateValueCallback(ColumnsPropertyValidation));
        }

        public int Columns
        {
            get { return (int)GetValue(ColumnsProperty); }
            set { SetValue(ColumnsProperty, value); }
        }

        /// <summary>
        /// Each child is measured against one cell. For example, 5 children, 2 columns and 300×90
        /// available give 5/2+1 = 3 rows, so each cell is 150×30. With 4 children and 2 columns the
        /// count is still 3 rows, because the formula adds one row even when the last row is full.
        /// </summary>
        protected override Size MeasureOverride(Size availableSize)
        {
            Size requiredArea = new();
            requiredArea.Width = availableSize.Width / Columns;
            requiredArea.Height = availableSize.Height / (InternalChildren.Count / Columns + 1);

            double maxWidth = 0;
            double maxHeight = 0;

            // The cast in this foreach throws if a child is not a FrameworkElement.
            foreach (FrameworkElement child in InternalChildren)
            {
                child.Measure(requiredArea);
                maxWidth = Math.Max(maxWidth, child.DesiredSize.Width);
                maxHeight = Math.Max(maxHeight, child.DesiredSize.Height);
            }

            // When a dimension is unbounded, the size is built from the largest child size times
            // the column or row count; otherwise the panel takes all the space it was offered.
            return new Size(
                double.IsInfinity(availableSize.Width) ? maxWidth * Columns : availableSize.Width,
                double.IsInfinity(availableSize.Height) ? maxHeight * (InternalChildren.Count / Columns + 1) : availableSize.Height);
        }

        /// <summary>
        /// Each child gets its desired size at the top-left of its cell, not the full cell, so the
        /// cell width only sets where the next child starts.
        /// </summary>
        protected override Size ArrangeOverride(Size finalSize)
        {
            Size requiredArea = new();
            requiredArea.Width = finalSize.Width / Columns;
            requiredArea.Height = finalSize.Height / (InternalChildren.Count / Columns + 1);

            Point locationPoint = new();

            int columnCounter = 0;

            foreach (FrameworkElement child in InternalChildren)
            {
                child.Arrange(new Rect(locationPoint, child.DesiredSize));

                locationPoint.X += requiredArea.Width;

                // After the last column of a row, the position moves down one row height and back
                // to X = 0. columnCounter is set to -1 so that the increment below leaves it at 0.
                if (columnCounter == Columns - 1)
                {
                    locationPoint.Y += requiredArea.Height;
                    locationPoint.X = 0;
                    columnCounter = -1;
                }

                columnCounter++;
            }

            return finalSize;
        }

        /// <summary>
        /// Marks both layout passes as needed, so the new column count takes effect.
        /// </summary>
        private static void ColumnsPropertyCallback(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is FrameworkElement element)
            {
                element.InvalidateMeasure();
                element.InvalidateArrange();
            }
        }

        /// <summary>
        /// WPF calls this before a value is stored. A value below 1 throws here instead of
        /// returning false.
        /// </summary>
        private static bool ColumnsPropertyValidation(object value)
        {
            if ((int)value < 1)
            {
                throw new ArgumentOutOfRangeException("Rows", "Rows must be greater than 0");
            }

            return true;
        }
    }
}
