/*
 * The part's resources as the configuration window reads them: by name through the ResourceManager. The .resx
 * behind them is not among the sources.
 */
using System.Resources;

namespace LanmeNo.Revit.FramingExtensions4D.Properties
{
    internal static class Resources
    {
        private static ResourceManager _resourceManager;

        internal static ResourceManager ResourceManager =>
            _resourceManager ??= new ResourceManager("LanmeNo.Revit.FramingExtensions4D.Properties.Resources", typeof(Resources).Assembly);
    }
}
