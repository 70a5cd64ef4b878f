using System.Collections.Generic;
using Autodesk.Revit.DB;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.Parts.Split.Strategies;
using LanmeNo.Tests.CncWood;
using Xunit;

namespace LanmeNo.Tests.FramingExtensions4D
{
    /// <summary>
    /// A sheathing part split by horizontal lines is cut into slices between its bottom, each split
    /// line and its top; only the first slice keeps the original bottom and only the last its top.
    /// </summary>
    [Collection("Core saw type")]
    public class SheathingSplitBoundsTests
    {
        [Fact]
        public void Two_split_lines_give_three_slices_between_bottom_splits_and_top()
        {
            var splits = new List<Curve>
            {
                Line.CreateBound(new XYZ(0, 0, 4), new XYZ(10, 0, 4)),
                Line.CreateBound(new XYZ(0, 0, 8), new XYZ(10, 0, 8)),
            };

            var slices = PartSplitCalculationUtils.GetBoundingPlanes(new XYZ(0, 0, 0), new XYZ(0, 0, 10), XYZ.BasisZ, splits);

            Assert.Equal(3, slices.Count);
            Assert.Equal(new[] { 0.0, 4.0, 8.0 }, slices.ConvertAll(x => x.Plane1.Origin.Z));
            Assert.Equal(new[] { 4.0, 8.0, 10.0 }, slices.ConvertAll(x => x.Plane2.Origin.Z));
            Assert.Equal(new[] { true, false, false }, slices.ConvertAll(x => x.Plane1IsBottomOfOriginal));
            Assert.Equal(new[] { false, false, true }, slices.ConvertAll(x => x.Plane2IsTopOfOriginal));
            Assert.Equal(new[] { 0, 1, 2 }, slices.ConvertAll(x => x.IndexOfThisElementInOriginal));
        }

        /// <summary>A part is split beside its frame's openings; a wall framed without any stores none, so there are none to split beside.</summary>
        [Fact]
        public void A_frame_stored_without_openings_has_none_to_split_beside()
        {
            var (wall, _, _) = ExportModel.FramedWall(ExportModel.Project());

            var frame = Assert.Single(wall.GetTotalFramesFromElement());

            Assert.Empty(frame.GetSingleFrameOpenings());
        }
    }
}
