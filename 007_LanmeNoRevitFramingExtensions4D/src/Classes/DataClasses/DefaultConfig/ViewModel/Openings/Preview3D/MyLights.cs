/*
 * Lights the preview with a single FloralWhite ambient light, so every surface is lit evenly with
 * no directional shading.
 */
using System.Windows.Media;
using System.Windows.Media.Media3D;
using HelixToolkit.Wpf;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Openings.Preview3D
{
	public class MyLights : LightSetup
	{
		private static readonly Color AmbientColor = Colors.FloralWhite;
		
		protected override void AddLights(Model3DGroup lightGroup)
		{
			lightGroup.Children.Add(new AmbientLight(AmbientColor));
		}
	}
}
