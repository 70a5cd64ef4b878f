// Stands in for HelixToolkit.Wpf.MeshElement3D: a visual whose mesh a subclass tessellates, drawn with the material of its Fill
// (or Material) on both sides; the mesh is made again when UpdateModel is called.
using System.Windows.Media;
using System.Windows.Media.Media3D;

namespace HelixToolkit.Wpf
{
    public abstract class MeshElement3D : ModelVisual3D
    {
        private Material _material;

        public Brush Fill
        {
            get => (_material as DiffuseMaterial)?.Brush;
            set => Material = new DiffuseMaterial(value);
        }

        public Material Material
        {
            get => _material;
            set
            {
                _material = value;
                UpdateModel();
            }
        }

        public void UpdateModel()
        {
            var mesh = Tessellate();
            Content = mesh == null ? null : new GeometryModel3D(mesh, _material) { BackMaterial = _material };
        }

        protected abstract MeshGeometry3D Tessellate();
    }
}
