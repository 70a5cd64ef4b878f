// Stands in for HelixToolkit.Wpf.MaterialHelper: materials made of an image file (a diffuse material painted with the image).
using System;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Media.Media3D;

namespace HelixToolkit.Wpf
{
    public static class MaterialHelper
    {
        /// <summary>A diffuse material of the image at the path, with that opacity; frozen when asked.</summary>
        public static Material CreateImageMaterial(string path, double opacity, UriKind uriKind = UriKind.RelativeOrAbsolute, bool freeze = true)
        {
            var brush = new ImageBrush(new BitmapImage(new Uri(path, uriKind))) { Opacity = opacity };
            var material = new DiffuseMaterial(brush);
            if (freeze)
                material.Freeze();
            return material;
        }
    }
}
