// Stands in for HelixToolkit.Wpf.MeshGeometryVisual3D: a visual of a mesh given as it is.
using System.Windows.Media.Media3D;

namespace HelixToolkit.Wpf
{
    public class MeshGeometryVisual3D : MeshElement3D
    {
        private MeshGeometry3D _meshGeometry;

        public MeshGeometry3D MeshGeometry
        {
            get => _meshGeometry;
            set
            {
                _meshGeometry = value;
                UpdateModel();
            }
        }

        protected override MeshGeometry3D Tessellate() => _meshGeometry;
    }
}
