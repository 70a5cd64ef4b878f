/*
 * Draws optional cell lines for a grid and leaves out any edge that would cross a child spanning
 * several cells. Four dependency properties turn the drawing on and choose which lines to draw and
 * with what brush and thickness. OnRender first gathers the cells covered by multi-cell children.
 * It then builds one segment per cell edge from each row and column definition's Offset and actual
 * size, draws them, optionally outlines the whole grid, and finally calls the base renderer. Child
 * elements are separate visuals drawn above this content, so the lines appear behind them.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace LanmeNo.Wpf.Styles.CustomTemplates.LayoutTemplate;

public class CustomGrid : Grid
{
    #region  Variables
    public static readonly DependencyProperty ShowCustomGridLinesProperty;
    public static readonly DependencyProperty GridLinesVisibilityProperty;
    public static readonly DependencyProperty GridLineBrushProperty;
    public static readonly DependencyProperty GridLineThicknessProperty;
    /// <summary>
    /// All gives inner lines in both directions plus the outline. Contour gives only the outline,
    /// and Internal gives both inner directions without it. Vertical or Horizontal gives only the
    /// inner lines of that direction.
    /// </summary>
    public enum GridLinesVisibilityEnum
    {
        All = 0, Contour = 1, Internal = 2, Vertical = 3, Horizontal = 4
    }
    /// <summary>
    /// Holds the segments for one render pass: Rows holds horizontal segments and Columns vertical
    /// ones, each stored as a start and end point.
    /// </summary>
    private sealed class GridLines
    {
        public List<GridLine> Rows { get; set; } = [];
        public List<GridLine> Columns { get; set; } = [];
    }
    private sealed class GridLine
    {
        public Point SP { get; set; }
        public Point EP { get; set; }
        public GridLine(Point sp,Point ep)
        {
            SP = sp;
            EP = ep;
        }
    }
    #endregion
    #region Properties

    /// <summary>
    /// Master switch: while it is false, OnRender draws nothing of its own and the other three
    /// properties are not read.
    /// </summary>
    public bool ShowCustomGridLines
    {
        get=>(bool)GetValue(ShowCustomGridLinesProperty);
        set=>SetValue(ShowCustomGridLinesProperty,value);
    }

    public GridLinesVisibilityEnum GridLinesVisibility
    {
        get=>(GridLinesVisibilityEnum)GetValue(GridLinesVisibilityProperty);
        set=>SetValue(GridLinesVisibilityProperty,value);
    }

    public Brush GridLineBrush
    {
        get=>(Brush)GetValue(GridLineBrushProperty);
        set=>SetValue(GridLineBrushProperty,value);
    }
    public double GridLineThickness
    {
        get=>(double)GetValue(GridLineThicknessProperty);
        set=>SetValue(GridLineThicknessProperty,value);
    }
    #endregion

    #region Constructors

    static CustomGrid()
    {
        ShowCustomGridLinesProperty =
            DependencyProperty.Register("ShowCustomGridLines", typeof(bool), typeof(CustomGrid),
                new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.AffectsRender));

        GridLinesVisibilityProperty =
            DependencyProperty.Register("GridLinesVisibility", typeof(GridLinesVisibilityEnum), typeof(CustomGrid),
                new FrameworkPropertyMetadata(GridLinesVisibilityEnum.All, FrameworkPropertyMetadataOptions.AffectsRender));

        GridLineBrushProperty =
            DependencyProperty.Register("GridLineBrush", typeof(Brush), typeof(CustomGrid),
                new FrameworkPropertyMetadata(Brushes.Black, FrameworkPropertyMetadataOptions.AffectsRender));

        GridLineThicknessProperty =
            DependencyProperty.Register("GridLineThickness", typeof(double), typeof(CustomGrid),
                new FrameworkPropertyMetadata(1.0, FrameworkPropertyMetadataOptions.AffectsRender));

        DefaultStyleKeyProperty.OverrideMetadata(typeof(CustomGrid),  new FrameworkPropertyMetadata(typeof(CustomGrid)));
    }
    #endregion

    #region Override Methodes

    protected override void OnRender(DrawingContext dc)
    {
        if(ShowCustomGridLines)
        {
            // Ensures at least one column and one row exist, so the loops and Offset lookups below
            // have something to index; a grid with no definitions gets one of each added to it.
            if(ColumnDefinitions.Count == 0) ColumnDefinitions.Add(new ColumnDefinition());
            if(RowDefinitions.Count == 0) RowDefinitions.Add(new RowDefinition());

            //box off cells that contain child controls
            HashSet<(int, int)> skipHorizontal = [];
            HashSet<(int, int)> skipVertical = [];
            foreach(UIElement ctl in Children)
            {
                int column = GetColumn(ctl);
                int row = GetRow(ctl);
                int columnSpan = GetColumnSpan(ctl);
                int rowSpan = GetRowSpan(ctl);
                // Key (r, c) stands for the top edge of cell (r, c). A child at row 1, column 2
                // with RowSpan 3 adds (2, 2) and (3, 2), so no horizontal line crosses its
                // interior, while a span of 1 adds nothing.
                for(int r = 1; r < rowSpan; r++)
                    for(int c = 0; c < columnSpan; c++)
                        skipHorizontal.Add((row + r, column + c));
                // Here key (r, c) stands for the left edge of cell (r, c); a child with ColumnSpan
                // 2 at row 4, column 0 adds (4, 1).
                for(int c = 1; c < columnSpan; c++)
                    for(int r = 0; r < rowSpan; r++)
                        skipVertical.Add((row + r, column + c));
            }

            //build up list of lines we need to draw
            GridLines linestodraw = new();
            if(GridLinesVisibility is (GridLinesVisibilityEnum.All or GridLinesVisibilityEnum.Internal or GridLinesVisibilityEnum.Horizontal))
            {
                // Starts at row 1 because row 0's top edge belongs to the outer border. Each
                // segment runs across one cell's width at the row's Offset, so a skipped cell
                // leaves a gap only in that column.
                for(int row = 1; row < RowDefinitions.Count; row++)
                {
                    for(int col = 0; col < ColumnDefinitions.Count; col++)
                    {
                        if(!skipHorizontal.Contains((row, col)))
                        {
                            linestodraw.Rows.Add(new GridLine(
                                new Point(ColumnDefinitions[col].Offset, RowDefinitions[row].Offset),
                                new Point(ColumnDefinitions[col].Offset + ColumnDefinitions[col].ActualWidth, RowDefinitions[row].Offset)));
                        }
                    }
                }
            }
            if(GridLinesVisibility is (GridLinesVisibilityEnum.All or GridLinesVisibilityEnum.Internal or GridLinesVisibilityEnum.Vertical))
            {
                // Mirrors the horizontal pass: starting from column 1, each segment spans one
                // row's height at the column's Offset.
                for(int col = 1; col < ColumnDefinitions.Count; col++)
                {
                    for(int row = 0; row < RowDefinitions.Count; row++)
                    {
                        if(!skipVertical.Contains((row, col)))
                        {
                            linestodraw.Columns.Add(new GridLine(
                                new Point(ColumnDefinitions[col].Offset, RowDefinitions[row].Offset),
                                new Point(ColumnDefinitions[col].Offset, RowDefinitions[row].Offset + RowDefinitions[row].ActualHeight)));
                        }
                    }
                }
            }

            foreach(GridLine line in linestodraw.Rows)
            {
                dc.DrawLine(new Pen(GridLineBrush, GridLineThickness), line.SP, line.EP);
            }
            foreach(GridLine line in linestodraw.Columns)
            {
                dc.DrawLine(new Pen(GridLineBrush, GridLineThickness), line.SP, line.EP);
            }

            //box the whole thing...
            if(GridLinesVisibility is (GridLinesVisibilityEnum.All or GridLinesVisibilityEnum.Contour))
            {
                // The outline covers the grid's whole ActualWidth by ActualHeight, using the same
                // brush and thickness as the inner lines.
                dc.DrawRectangle(Brushes.Transparent, new Pen(GridLineBrush, GridLineThickness), new Rect(0, 0, ActualWidth, ActualHeight));
            }
        }
        base.OnRender(dc);
    }
    #endregion
}
