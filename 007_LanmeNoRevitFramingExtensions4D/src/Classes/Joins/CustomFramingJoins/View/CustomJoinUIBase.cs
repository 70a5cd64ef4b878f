/*
 * Draws the sections of a custom join's members on a canvas. Every member is one polygon: its
 * type's width across and depth along the canvas (swapped when the item is turned by 90 degrees),
 * at ten canvas units per model unit and centred on the join's reference point (35,110), the point
 * that the 3D preview moves along each member's path. One polygon is made for each counted member
 * of each item, in the join's item order. Written from its callers.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;
using LanmeNo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.ViewModel;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.View
{
    public class CustomJoinUIBase
    {
        private const double Scale = 10;
        private static readonly Point ReferencePoint = new Point(35, 110);

        public CustomJoinUIBase(Canvas canvas)
        {
            Canvas = canvas;
        }

        public Canvas Canvas { get; }

        public CustomJoinPreviewData PreviewData { get; private set; }

        public void SetPreviewData(CustomJoinPreviewData previewData)
        {
            PreviewData = previewData;
        }

        /// <summary>
        /// Clears the canvas and draws the join's members on it; returns them in drawing order.
        /// </summary>
        public List<BeamItemOnGrid> DrawBeams(CustomJoinVm join)
        {
            var beams = new List<BeamItemOnGrid>();
            Canvas.Children.Clear();
            if (join?.Items == null)
                return beams;

            foreach (var item in join.Items)
            {
                for (var i = 0; i < item.Count; i++)
                {
                    var poly = CreateSection(item);
                    Canvas.Children.Add(poly);
                    beams.Add(new BeamItemOnGrid(item, poly));
                }
            }

            return beams;
        }

        private static Polygon CreateSection(ItemInJoinVm item)
        {
            var width = (item.TypeDefinition?.Width ?? 0) * Scale;
            var depth = (item.TypeDefinition?.Depth ?? 0) * Scale;
            if (item.Rotate90)
            {
                (width, depth) = (depth, width);
            }

            var left = ReferencePoint.X - width / 2;
            var top = ReferencePoint.Y - depth / 2;
            return new Polygon
            {
                Points = new PointCollection
                {
                    new Point(left, top),
                    new Point(left + width, top),
                    new Point(left + width, top + depth),
                    new Point(left, top + depth)
                },
                RenderTransform = Transform.Identity,
                Stroke = Brushes.Black,
                Fill = item.IsSelectedInUI ? Brushes.SteelBlue : Brushes.LightGray
            };
        }
    }
}
