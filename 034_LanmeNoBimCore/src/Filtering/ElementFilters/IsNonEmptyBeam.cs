/*
 * Wraps a selection filter from BeamSelection in the filtering interface, so one rule can serve
 * both interactive picking and filtering of element lists.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI.Selection;
using LanmeNo.Common.Filtering.Interfaces;
using LanmeNo.ElementUtils;

namespace LanmeNo.BimCore.Filtering.ElementFilters
{
    public class IsNonEmptyBeam : IFilter<Element>
    {
        ISelectionFilter _beamSelectionFilter;

        public string Guid { get; set; }
        public string Name { get; set; }


        public IsNonEmptyBeam(StructuralMaterialType materialType)
        {
            // The selection filter is built once, for the material type passed in, and is reused
            // for every element.
            _beamSelectionFilter = BeamSelection.NonEmptyBeamSelectionFilter(materialType);
        }

        public bool Belongs(Element item)
        {
            // An exception from AllowElement counts as the element not belonging.
            try { return _beamSelectionFilter.AllowElement(item); } catch { }
            return false;
        }

        public void Reset()
        {
        }
    }
}
