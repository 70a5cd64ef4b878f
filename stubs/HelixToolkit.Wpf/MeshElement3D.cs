// Stands in for HelixToolkit.Wpf.MeshElement3D: a visual whose mesh a subclass tessellates, drawn with the material of its Fill
// (or Material), and on its back with BackMaterial (the front material when none is set); the mesh is made again when
// UpdateModel is called. Model is the geometry made.
using System.Windows.Media;
using System.Windows.Media.Media3D;

namespace HelixToolkit.Wpf
{
    public abstract class MeshElement3D : ModelVisual3D
    {
        private Material _material;
        private Material _backMaterial;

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

        public Material BackMaterial
        {
            get => _backMaterial;
            set
            {
                _backMaterial = value;
                UpdateModel();
            }
        }

        /// <summary>The geometry made of the mesh (null while there is none).</summary>
        public Model3D Model => Content;

        public void UpdateModel()
        {
            var mesh = Tessellate();
            Content = mesh == null ? null : new GeometryModel3D(mesh, _material) { BackMaterial = _backMaterial ?? _material };
        }

        protected abstract MeshGeometry3D Tessellate();
    }
}
