/*
 * Copies camera orientation from the 3D views placed on a template sheet onto an assembly's 3D
 * views. ApplyView3DTemplates collects the sheet's 3D views and pairs each assembly 3D view with
 * one through UniqueComparer.GetEqualView.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.WorkShop.CustomViews
{
    /// <summary>
    /// Turns an assembly's 3D views the way the matching 3D views on the template sheet are turned.
    /// </summary>
    public class AssembliesView3DApplyTemplate
    {
        private readonly AssemblyInstance _assembly;
        private readonly List<View> _assemblyViews;
        private readonly ViewSheet _templateSheet;

        public AssembliesView3DApplyTemplate(AssemblyInstance assembly, List<View> assemblyViews, ViewSheet templateSheet)
        {
            _assembly = assembly;
            // A null list becomes empty, so ApplyView3DTemplates then changes nothing.
            _assemblyViews = assemblyViews ?? new List<View>();
            _templateSheet = templateSheet;
        }

        public void ApplyView3DTemplates()
        {
            if (_templateSheet == null)
                return;
            List<View3D> templateViews = _templateSheet.GetAllPlacedViews()
                .Select(id => _templateSheet.Document.GetElement(id)).OfType<View3D>().ToList();
            foreach (View3D view in _assemblyViews.OfType<View3D>())
            {
                View3D templateView = UniqueComparer.GetEqualView(templateViews, view);
                // Skipped when nothing matches, or when the match is this very view.
                if (templateView == null || templateView.Id == view.Id)
                    continue;
                try
                {
                    view.SetOrientation(templateView.GetOrientation());
                }
                catch
                {
                }
            }
        }
    }
}
