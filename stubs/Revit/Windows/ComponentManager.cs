// Stands in for Autodesk.Windows.ComponentManager (AdWindows): gives the host's ribbon control.
namespace Autodesk.Windows
{
    public static class ComponentManager
    {
        /// <summary>The stand-in UIControlledApplication puts a new ribbon here when it is made.</summary>
        public static RibbonControl Ribbon { get; internal set; } = new RibbonControl();
    }
}
