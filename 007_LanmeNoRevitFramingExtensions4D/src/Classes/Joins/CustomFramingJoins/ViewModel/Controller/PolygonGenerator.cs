/*
 * Builds the default cross-section preview as a WPF polygon, with its colours and outline both
 * chosen by GLOBAL_STATE.IsSteelTool(). GenrateStandartPolygon sets the stroke and fill, then
 * takes its vertices from GetStandartPolygonPoints, so both read the flag in turn.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using System.Windows.Shapes;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.ViewModel.Controller
{
    public static class PolygonGenerator
    {
        #region Methods

        public static Polygon GenrateStandartPolygon(bool isSelected = false)
        {
        
            var polygon = new Polygon
            {
                StrokeThickness = 1,
                Stroke = Brushes.Black
            };
            if (GLOBAL_STATE.IsSteelTool())
                polygon.Fill = Brushes.LightGray;
            else
                polygon.Fill = Brushes.BurlyWood;
            // A selected polygon gets a steel-blue fill and a 2-unit stroke, replacing the
            // tool-based fill.
            if (isSelected)
            {
                polygon.StrokeThickness = 2;
                polygon.Stroke = Brushes.Black;
                polygon.Fill = Brushes.SteelBlue;
            }
            // Each call builds a new point list, so polygons never share a collection.
            polygon.Points = new PointCollection(GetStandartPolygonPoints());
            return polygon;
        }

        public static List<Point> GetStandartPolygonPoints()
        {
            // Steel: 12 vertices tracing a 50-by-200 outline with 10-unit walls, open on the right
            // between y 60 and 160. Otherwise: 8 vertices, a 50-by-200 rectangle with a 10-unit
            // notch in the right edge from y 80 to 140.
            if (GLOBAL_STATE.IsSteelTool())
                return new List<Point>
                {
                    new Point(10, 10),
                    new Point(10, 210),
                    new Point(60, 210),
                    new Point(60, 160),
                    new Point(50, 160),
                    new Point(50, 200),
                    new Point(20, 200),
                    new Point(20, 20),
                    new Point(50, 20),
                    new Point(50, 60),
                    new Point(60, 60),
                    new Point(60, 10)
                };
            else
                return new List<Point>
        {
            new Point(10, 10),
            new Point(10, 210),
            new Point(60, 210),
            new Point(60, 140),
            new Point(50, 140),
            new Point(50, 80),
            new Point(60, 80),
            new Point(60, 10)
        };
        }
        #endregion Methods
    }
}
