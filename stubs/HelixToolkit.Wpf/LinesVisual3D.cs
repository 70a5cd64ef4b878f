// Stands in for HelixToolkit.Wpf.LinesVisual3D: line segments between pairs of points (0-1, 2-3, ...) of a color and a
// thickness in screen pixels, drawn offset towards the camera by DepthOffset. The stand-in keeps what it is given; drawing
// lines of a screen thickness needs the toolkit's renderer, which is not here, so it shows nothing.
using System.Windows.Media;
using System.Windows.Media.Media3D;

namespace HelixToolkit.Wpf
{
    public class LinesVisual3D : ModelVisual3D
    {
        public Point3DCollection Points { get; set; } = new Point3DCollection();

        public Color Color { get; set; } = Colors.Black;

        public double Thickness { get; set; } = 1;

        public double DepthOffset { get; set; }
    }
}
