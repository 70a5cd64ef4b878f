/*
 * Accepts smart assemblies: assemblies that carry the smart assembly info written when they were
 * created (AssemblyInfo). When the constructor flag is set, it also accepts any element whose owning
 * assembly instance is a smart assembly. Every reference is accepted.
 */
using Autodesk.Revit.UI.Selection;
using Autodesk.Revit.DB;
using LanmeNo.ElementUtils;
using LanmeNo.Revit.FramingExtensions4D.Classes.WorkShop.ExtendedData;

namespace LanmeNo.Revit.FramingExtensions4D.Forms.SmartAssemblies.Selection
{
    public class SmartAssemblySelectionFilter : ISelectionFilter
    {
        private readonly bool _allowAssemblyNestedElements;

        public SmartAssemblySelectionFilter(bool allowAssemblyNestedElements)
        {
            _allowAssemblyNestedElements = allowAssemblyNestedElements;
        }

        public bool AllowElement(Element elem)
        {
            try
            {
                if (elem?.Category != null)
                {
                    if (elem is AssemblyInstance assembly)
                    {
                        return AssemblyInfo.Get(assembly) != null;
                    }

                    if (_allowAssemblyNestedElements && elem.AssemblyInstanceId != ElementId.InvalidElementId
                        && CollectorUtils.GetElement(elem.Document, elem.AssemblyInstanceId) is AssemblyInstance owner)
                    {
                        return AssemblyInfo.Get(owner) != null;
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
