using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using LanmeNo.Revit.FramingExtensions4D.Classes.Views.MakeshiftAssembly;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.WorkShop.ViewManagement.VisibilityByLayer
{
    /// <summary>
    /// Layer visibility for an assembly made of one or more frame hosts: each host's layers are worked
    /// out on their own (AssemblyViewLayerVisibility) and the elements to hide are put together.
    /// </summary>
    public class AssemblyViewLayerVisibilityByLayerCountMultiHostAssembly : IAssemblyViewLayerElementVisibility
    {
        private readonly List<AssemblyViewLayerVisibility> _hostsVisibility;

        public AssemblyViewLayerVisibilityByLayerCountMultiHostAssembly(AssemblyAndFramesInAssembly assemblyAndFramesInAssembly)
        {
            _hostsVisibility = (assemblyAndFramesInAssembly?.FrameHostAndFrames ?? new List<Selection.WallAndFrames>())
                .Where(x => x != null)
                .Select(x => new AssemblyViewLayerVisibility(x, assemblyAndFramesInAssembly.Assembly))
                .ToList();
        }

        public List<Element> GetElementsToHide(AssemblyViewConfigItem config)
        {
            var elementsToHide = new List<Element>();
            foreach (AssemblyViewLayerVisibility hostVisibility in _hostsVisibility)
            {
                List<Element> hostElements = hostVisibility.GetElementsToHide(config);
                if (hostElements != null)
                    elementsToHide.AddRange(hostElements.Where(x => x != null && elementsToHide.All(e => e.Id != x.Id)));
            }

            return elementsToHide;
        }
    }
}
