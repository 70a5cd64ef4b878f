/*
 * Lets users pick only assembly instances whose stored frame data marks them as framed parts, and
 * never allows references.
 */
using Autodesk.Revit.UI.Selection;
using Autodesk.Revit.DB;
using LanmeNo.ElementUtils;
using LanmeNo.Revit.FramingExtensions4D.Classes.Assembly;
using LanmeNo.Revit.FramingExtensions4D.Classes.Assembly.Persistance;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Selection.Filters.Assembly
{
    public class FramedPartAssemblySelectionFilter : ISelectionFilter
    {
        public bool AllowElement(Element elem)
        {
            // Exceptions from reading the element's data are swallowed, so the element is rejected
            // and the pick goes on.
            try
            {
                if (elem.IsElementOfCategory(BuiltInCategory.OST_Assemblies))
                {
                    var framePartInfo = elem.Get();
                    return framePartInfo?.FrameAssemblyType == FrameAssemblyType.FramedPart;
                }
            }
            catch
            {
            }

            return false;
        }

        public bool AllowReference(Reference reference, XYZ position)
        {
            return false;
        }
    }
}
