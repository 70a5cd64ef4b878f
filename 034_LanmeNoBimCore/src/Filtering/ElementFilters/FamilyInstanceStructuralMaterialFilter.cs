/*
 * Admits family instances whose structural material type is one of the types given at
 * construction, and rejects every other element.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using LanmeNo.Common.Filtering.Interfaces;
using System.Collections.Generic;
using System.Linq;

namespace LanmeNo.BimCore.Filtering.ElementFilters
{
    public class FamilyInstanceStructuralMaterialFilter : IFilter<Element>
    {
        public string Guid { get; set; }
        public string Name { get; set; }

        List<StructuralMaterialType> _materialTypes;

        public FamilyInstanceStructuralMaterialFilter(List<StructuralMaterialType> materialTypes)
        {
            _materialTypes = materialTypes;
        }

        public bool Belongs(Element item)
        {
            try
            {
                // Elements that are not family instances skip to the final false. Any exception
                // here, including one from a null type list, also falls through to false.
                if (item is FamilyInstance fi) { return _materialTypes.Any(m => (fi.StructuralMaterialType == m)); }
            }
            catch { }

            return false;
        }

        public void Reset()
        {
        }
    }
}
