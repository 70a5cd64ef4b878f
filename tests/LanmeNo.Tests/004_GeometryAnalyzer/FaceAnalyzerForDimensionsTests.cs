using System.Linq;
using Autodesk.Revit.DB;
using LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.Common;
using Xunit;

namespace LanmeNo.Tests.GeometryAnalyzer
{
    /// <summary>
    /// The face measures the housing parsers read, on the top face of a board 4 ft long along X and
    /// 1 ft wide along Y.
    /// </summary>
    public class FaceAnalyzerForDimensionsTests
    {
        [Fact]
        public void The_width_line_runs_across_the_face_as_long_as_its_width()
        {
            var board = GeometryCreationUtilities.CreateExtrusionGeometry(new System.Collections.Generic.List<CurveLoop>
            {
                TestBeams.Loop(new[] { new XYZ(0, 0, 0), new XYZ(4, 0, 0), new XYZ(4, 1, 0), new XYZ(0, 1, 0) }),
            }, XYZ.BasisZ, 0.5);
            var top = board.Faces.Cast<Face>().OfType<PlanarFace>().First(f => f.FaceNormal.IsAlmostEqualTo(XYZ.BasisZ));

            var dims = FaceAnalyzerForDimensions.Create(top).Analyze().SwapForBiggerLength();

            Assert.Equal(4, dims.GetLength(), 6);
            Assert.Equal(1, dims.GetWidth(), 6);
            Assert.Equal(4, dims.GetLengthLine().Length, 6);
            Assert.Equal(dims.GetWidth(), dims.GetWidthLine().Length, 6);
            Assert.True(((Line)dims.GetWidthLine()).Direction.CrossProduct(XYZ.BasisY).IsZeroLength());
        }
    }
}
