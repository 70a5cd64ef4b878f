// Stands in for HelixToolkit.Wpf.LightSetup: a visual holding the lights that a subclass adds to its light group.
using System.Windows.Media.Media3D;

namespace HelixToolkit.Wpf
{
    public abstract class LightSetup : ModelVisual3D
    {
        protected LightSetup()
        {
            var lightGroup = new Model3DGroup();
            AddLights(lightGroup);
            Content = lightGroup;
        }

        protected abstract void AddLights(Model3DGroup lightGroup);
    }
}
