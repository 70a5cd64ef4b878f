/*
 * Accepts assemblies that carry extended data. When the constructor flag is set, it also accepts
 * any element whose owning assembly instance carries that data. Every reference is accepted.
 */
using Autodesk.Revit.UI.Selection;
using Autodesk.Revit.DB;
using LanmeNo.ElementUtils;
using LanmeNo.Revit.FramingExtensions4D.Classes.Assembly;
using LanmeNo.Revit.FramingExtensions4D.Classes.Assembly.Persistance;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Selection.Filters.Assembly
{
    public class FramingAssemblySelectionFilter : ISelectionFilter
    {
        /// <summary>
        /// Set once at construction; when false, only the assembly instances themselves can be
        /// picked.
        /// </summary>
        private readonly bool _allowAssemblyNestedElements;

        public FramingAssemblySelectionFilter(bool allowAssemblyNestedElements)
        {
            _allowAssemblyNestedElements = allowAssemblyNestedElements;
        }

        public bool AllowElement(Element elem)
        {
            // Any exception falls through to the final false, so the element is rejected.
            try
            {
                // Elements with no category are rejected before any category test.
                if (elem?.Category != null)
                {
                    if (elem.IsElementOfCategory(BuiltInCategory.OST_Assemblies))
                    {
                        if (elem.HasExtendedData())
                        {
                            return true;
                        }
                    }
                    else
                    {
                        // An element outside any assembly has InvalidElementId here and fails
                        // without a lookup. Otherwise its assembly is fetched from the element's
                        // own document and must be an AssemblyInstance.
                        if (_allowAssemblyNestedElements && elem.AssemblyInstanceId != ElementId.InvalidElementId)
                        {
                            if (CollectorUtils.GetElement(elem.Document, elem.AssemblyInstanceId) is AssemblyInstance assemblyInstance)
                            {
                                if (assemblyInstance.HasExtendedData())
                                {
                                    return true;
                                }
                            }
                        }
                    }
                }
            }
            catch
            {
            }

            return false;
        }

        public bool AllowReference(Reference reference, XYZ position)
        {
            return true;
        }
    }
}
