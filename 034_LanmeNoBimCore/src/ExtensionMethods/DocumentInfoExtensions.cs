/*
 * Provides two helpers over loaded documents. The first returns the first Category found for a
 * built-in category in a sequence of documents. The second collects the elements visible in a
 * container's active view by running Revit's CustomExporter with a context that records the
 * elements it meets. The kind of context depends on whether the view is 3D.
 */
using LanmeNo.ElementExtentions;
using LanmeNo.BimCore.Services.ElementProviders;
using System.Collections.Generic;
using LanmeNo.BimCore.Models.BimElement;
using LanmeNo.BimCore.Services.ElementProviders.CustomExporterContext;

namespace LanmeNo.BimCore.ExtensionMethods
{
    using Ac = Autodesk.Revit.DB;
    public static class DocumentInfoExtensions
    {
        public static Ac.Category GetCategory(this IEnumerable<DocumentInfo> docInfos, Ac.BuiltInCategory bic)
        {
            try
            {
                // Documents are tried in order and those without a document are skipped. The
                // result is null when no document has the category or when enumeration throws.
                foreach (var docInfo in docInfos)
                {
                    if (docInfo.Doc != null)
                    {
                        var cat = Ac.Category.GetCategory(docInfo.Doc, bic);
                        if (cat != null) { return cat; }
                    }
                }
            }
            catch
            {

            }

            return default;
        }

        public static List<IBimElement> GetVisibleElementsByCustomExporter(this DocumentContainer docH)
        {
            var view = docH.ActiveView;
            // 3D views use the 3D context with geometry and 2D output turned off, so the export
            // only walks elements. Every other view uses the 2D context with geometric objects,
            // annotations and pattern lines turned on.
            if (view.ViewType == Ac.ViewType.ThreeD)
            {
                var context = new VisibleElementContext(docH);
                var customExporter = new Ac.CustomExporter(docH.Doc, context);
                customExporter.IncludeGeometricObjects = false;
                customExporter.Export2DGeometricObjectsIncludingPatternLines = false;
                customExporter.Export2DIncludingAnnotationObjects = false;

                customExporter.Export(view);

                // Export fills the context's list during the call, so the list is read only after
                // Export returns.
                return context.Elements;
            } 
            else
            {
                var context = new VisibleElementContext2D(docH);
                var customExporter = new Ac.CustomExporter(docH.Doc, context);
                customExporter.IncludeGeometricObjects = true;
                customExporter.Export2DIncludingAnnotationObjects = true;
                customExporter.Export2DGeometricObjectsIncludingPatternLines = true;
                customExporter.Export(view);

                return context.Elements; 
            }
        }
    }
}
