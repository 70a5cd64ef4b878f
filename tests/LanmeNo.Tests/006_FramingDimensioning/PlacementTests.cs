/*
 * Builds measurements as points with one reference each and a MeasurementManager holding a
 * horizontal and a vertical total. It then drives side placement, stacking, crop limits, joining
 * to totals and diagonal offsets, and reads where each MeasureLine origin lands. Dimensioner then
 * turns measurements into dimensions in the document. The constructor runs again for every test,
 * so crop changes made in one test do not reach another.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Dimensioning;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Measure;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Measure.Enums;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Measure.Manager;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Measure.MeasurementSort;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.Enumerations;
using Xunit;
using PositionType = LanmeNo.WorkshopDrawings.TextNote.PositionType;

namespace LanmeNo.Tests.FramingDimensioning
{
    /// <summary>
    /// Where the dimensioning places dimension lines: beside the totals of the view (a 10 by 4 box
    /// from the origin), the first line 2 snap distances (0.01) out at scale 50, that is 1 foot.
    /// </summary>
    public class PlacementTests
    {
        private readonly Document _doc = new Document();
        private readonly ViewPlan _view;
        private readonly DimensionType _dimensionType;

        public PlacementTests()
        {
            _view = _doc.AddElement(new ViewPlan { Scale = 50 });
            _dimensionType = _doc.AddElement(new DimensionType());
            // The snap distance and text distance are stored as length parameters bound to their
            // built-in parameters.
            Set(_dimensionType, BuiltInParameter.DIM_STYLE_DIM_LINE_SNAP_DIST, 0.01);
            Set(_dimensionType, BuiltInParameter.DIM_TEXT_DISTANCE_TO_DIMENSION_LINE, 0.01);
        }

        private static void Set(Element element, BuiltInParameter parameter, double value) =>
            element.AddParameter(new Parameter(new InternalDefinition(parameter.ToString(), SpecTypeId.Length, parameter), StorageType.Double)).Set(value);

        private Measurement Measure(XYZ order, XYZ direction, params XYZ[] points)
        {
            // Each point gets a reference to a new element of its own, so reference lists can be
            // compared by identity.
            var measurement = new Measurement(order, direction);
            foreach (var point in points)
            {
                measurement.Add(point, new Reference(_doc.AddElement(new Element())));
            }

            return measurement;
        }

        /// <summary>
        /// A Vertical line holds points along Y at a fixed x and is placed by its X origin.
        /// Horizontal is the reverse.
        /// </summary>
        private Measurement Vertical(double x, double y0, double y1) => Measure(XYZ.BasisY, XYZ.BasisX, new XYZ(x, y0, 0), new XYZ(x, y1, 0));

        private Measurement Horizontal(double y, double x0, double x1) => Measure(XYZ.BasisX, XYZ.BasisY, new XYZ(x0, y, 0), new XYZ(x1, y, 0));

        private MeasurementManager Manager()
        {
            var manager = new MeasurementManager(XYZ.BasisX, XYZ.BasisY, new MeasurementSorter(2, 1, _view.Scale), _view);
            // The totals span x 0 to 10 and y 0 to 4.
            manager.AddTotal(Horizontal(0, 0, 10));
            manager.AddTotal(Vertical(0, 0, 4));
            return manager;
        }

        private static double X(Measurement m) => m.MeasureLine.Origin.X;

        private static double Y(Measurement m) => m.MeasureLine.Origin.Y;

        [Fact]
        public void Dimension_lines_go_beside_the_totals_on_the_chosen_sides_and_are_created_there()
        {
            var manager = Manager();
            var vertical = Vertical(5, 1, 3);
            var horizontal = Horizontal(1, 2, 6);
            manager.AddRange(new[] { vertical, horizontal });

            manager.MoveToSides(manager.AllMeasurements.ToList(), _dimensionType, HorizontalDirection.Left, VerticalDirection.Top);
            var dimensions = new Dimensioner { DimensionType = _dimensionType }.CreateDimension(_view, vertical);

            // Left of the totals: 0 - 1 = -1. Top: 4 + 1 = 5.
            Assert.Equal(-1, X(vertical), 6);
            Assert.Equal(PositionType.Left, vertical.SimplifiedDimensionPositionOnSide);
            Assert.Equal(5, Y(horizontal), 6);
            Assert.Equal(PositionType.Top, horizontal.SimplifiedDimensionPositionOnSide);
            var dimension = Assert.Single(dimensions);
            Assert.Same(dimension, _doc.GetElement(dimension.Id));
            // The dimension is stored in the document, keeps the measurement's references in
            // order, and lies on the moved line at x -1.
            Assert.Equal(vertical.References.ToList(), dimension.References.ToList());
            Assert.Equal(-1, ((Line)dimension.Curve).Origin.X, 6);
        }

        [Fact]
        public void Dimension_lines_on_one_side_stack_outwards_shorter_ones_nearer()
        {
            var manager = Manager();
            var longer = Vertical(7, 0, 4);
            var shorter = Vertical(5, 1, 3);

            manager.MoveToSides(new[] { longer, shorter }, _dimensionType, HorizontalDirection.Right, VerticalDirection.Bottom);

            // The shorter line goes first at 10 + 1 = 11, and the longer one stacks 0.5 further
            // out at 11.5.
            Assert.Equal(11, X(shorter), 6);
            Assert.Equal(11.5, X(longer), 6);
            Assert.Equal(PositionType.Right, longer.SimplifiedDimensionPositionOnSide);
        }

        [Fact]
        public void By_element_each_line_goes_to_the_side_of_the_totals_its_element_is_nearer_to()
        {
            var manager = Manager();
            var nearLeft = Vertical(2, 1, 3);
            var nearRight = Vertical(8, 1, 3);

            manager.MoveToSides(new[] { nearLeft, nearRight }, _dimensionType, HorizontalDirection.ByElement, VerticalDirection.Bottom);

            // x 2 is nearer the left edge 0, so it goes to -1. x 8 is nearer the right edge 10, so
            // it goes to 11.
            Assert.Equal(-1, X(nearLeft), 6);
            Assert.Equal(PositionType.Left, nearLeft.SimplifiedDimensionPositionOnSide);
            Assert.Equal(11, X(nearRight), 6);
            Assert.Equal(PositionType.Right, nearRight.SimplifiedDimensionPositionOnSide);
        }

        [Fact]
        public void By_measure_each_line_goes_beside_its_own_object_without_stacking()
        {
            var manager = Manager();
            var first = Vertical(5, 1, 3);
            first.Gabarit = new GabaritOfMeasuredObject(Line.CreateBound(new XYZ(4, 0, 0), new XYZ(6, 0, 0)), null);
            var second = Vertical(8, 0, 4);
            // This gabarit line runs backwards, from 7 to 6.5.
            second.Gabarit = new GabaritOfMeasuredObject(Line.CreateBound(new XYZ(7, 0, 0), new XYZ(6.5, 0, 0)), null);

            manager.MoveToSides(new[] { first, second }, _dimensionType, HorizontalDirection.RightByMeasure, VerticalDirection.Bottom);

            // Each expected value is its gabarit line's end point plus 1: 6 + 1 = 7, and 6.5 + 1 =
            // 7.5.
            Assert.Equal(7, X(first), 6);
            Assert.Equal(7.5, X(second), 6);
            Assert.Equal(PositionType.OutOfBoundHorizontal, first.SimplifiedDimensionPositionOnSide);
        }

        [Fact]
        public void A_side_beyond_an_active_crop_region_is_pulled_back_onto_its_edge()
        {
            _view.CropBoxActive = true;
            // The crop ends at x 9, inside the totals' right edge of 10, but starts at -0.5,
            // outside the left edge of 0.
            _view.CropBox = new BoundingBoxXYZ { Min = new XYZ(-0.5, -10, 0), Max = new XYZ(9, 10, 0) };
            var manager = Manager();
            var right = Vertical(5, 1, 3);
            var left = Vertical(4, 1, 3);

            manager.MoveToSides(new[] { right }, _dimensionType, HorizontalDirection.Right, VerticalDirection.Bottom);
            manager.MoveToSides(new[] { left }, _dimensionType, HorizontalDirection.Left, VerticalDirection.Bottom);

            // The right bound moves onto the crop edge at 9, giving 9 + 1 = 10. The left keeps the
            // totals' edge, giving 0 - 1 = -1.
            Assert.Equal(10, X(right), 6);
            Assert.Equal(-1, X(left), 6);
            Assert.Equal(9, manager.GetBoundOfMesurement().Right.Origin.X, 6);
        }

        [Fact]
        public void Totals_join_each_line_by_its_mode_and_the_unique_lines_leave_out_repeats()
        {
            var manager = Manager();
            var both = Horizontal(1, 2, 6);
            both.AddTotalMeasurementsMode = AddTotalMeasurementMode.FirstAndLast;
            var last = Horizontal(2, 2, 6);
            last.AddTotalMeasurementsMode = AddTotalMeasurementMode.Last;
            var none = Horizontal(3, 3, 5);
            // The two lines without a mode both span 3 to 5.
            manager.AddRange(new[] { both, last, none, Horizontal(4, 3, 5) });

            manager.JoinAllToTotals();

            // FirstAndLast gains both ends of the 0 to 10 total, while Last gains only 10.
            Assert.Equal(new[] { 0d, 2, 6, 10 }, both.Points.Select(p => p.X));
            Assert.Equal(new[] { 2d, 6, 10 }, last.Points.Select(p => p.X));
            Assert.Equal(2, none.Count);
            // The two repeated 3 to 5 lines count once, so four lines give 3. The total itself
            // keeps just 0 and 10.
            Assert.Equal(3, manager.UniqueMeasurements.Count);
            Assert.Equal(new[] { 0d, 10 }, manager.GetHorizontalTotal().Points.Select(p => p.X));
        }

        [Fact]
        public void Diagonal_lines_are_offset_away_from_the_center_of_the_totals()
        {
            var manager = Manager();
            // The line runs along (1,1) through (6,-2) and (8,0). The center of the totals, (5,2),
            // lies on its (-1,1) side, so the offset goes toward (1,-1).
            var diagonal = Measure(new XYZ(1, 1, 0).Normalize(), new XYZ(-1, 1, 0).Normalize(), new XYZ(6, -2, 0), new XYZ(8, 0, 0));
            manager.Add(diagonal);

            manager.OffsetDiagonal(0.01);

            var away = new XYZ(1, -1, 0).Normalize();
            var moved = diagonal.MeasureLine.Origin - new XYZ(6, -2, 0);
            // The origin moves 1 along the unit vector pointing away from the center.
            Assert.Equal(1, moved.DotProduct(away), 6);
        }

        [Fact]
        public void Sloped_dimensions_run_along_their_real_direction_and_flipped_ones_are_reversed()
        {
            var sloped = Horizontal(0, 0, 4);
            sloped.MeasurementCategoryType = MeasurementCategory.Sloped;
            // The real direction rises along Z, so the dimension line follows the slope instead of
            // the plan X axis.
            sloped.RealMeasurementDirectionInSlopedStrFraming = new XYZ(1, 0, 1).Normalize();
            var flipped = Horizontal(0, 0, 4);
            flipped.FlipDimension = true;
            var dimensioner = new Dimensioner { DimensionType = _dimensionType };

            var slopedLine = (Line)dimensioner.CreateDimension(_view, sloped, 2).Single().Curve;
            var flippedDimension = dimensioner.CreateDimension(_view, flipped).Single();

            Assert.True(slopedLine.Direction.IsAlmostEqualTo(new XYZ(1, 0, 1).Normalize()));
            // A flipped measurement gives the dimension its references in reverse order.
            Assert.Equal(flipped.References.Reverse().ToList(), flippedDimension.References.ToList());
        }
    }
}
