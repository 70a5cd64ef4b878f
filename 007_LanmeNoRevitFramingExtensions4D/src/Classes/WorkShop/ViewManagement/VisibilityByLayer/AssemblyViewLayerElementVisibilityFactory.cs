/*
 * Chooses the layer-based element visibility implementation for an assembly view.
 */
using LanmeNo.Revit.FramingExtensions4D.Classes.Views.MakeshiftAssembly;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.WorkShop.ViewManagement.VisibilityByLayer
{
    public static class AssemblyViewLayerElementVisibilityFactory
    {
        #region Create
        /// <summary>
        /// Every call returns a new AssemblyViewLayerVisibilityByLayerCountMultiHostAssembly,
        /// whatever the assembly holds.
        /// </summary>
        public static IAssemblyViewLayerElementVisibility Create(AssemblyAndFramesInAssembly assemblyAndFramesInAssembly)
        {
            return new AssemblyViewLayerVisibilityByLayerCountMultiHostAssembly(assemblyAndFramesInAssembly);
        }
        #endregion //Create
    }
}
