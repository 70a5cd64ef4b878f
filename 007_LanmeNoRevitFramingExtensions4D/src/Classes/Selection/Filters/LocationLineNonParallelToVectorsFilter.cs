/*
 * Accepts only family instances whose location line runs in a direction not parallel to any of the
 * vectors given at construction.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;
using LanmeNo.Geometry;


namespace LanmeNo.Revit.FramingExtensions4D.Classes.Selection.Filters
{
    public class LocationLineNonParallelToVectorsFilter : ISelectionFilter
    {
        private readonly XYZ[] _vectors;

        public LocationLineNonParallelToVectorsFilter(params XYZ[] vectors)
        {
            _vectors = vectors;
        }

        public bool AllowElement(Element element)
        {
            if (element is FamilyInstance)
            {
                var vec = element.GetVectorOfElementLocationLine();

                // Elements without a location-line direction are refused; with an empty vector
                // list, every one that has a direction passes.
                if (vec != null)
                {
                    foreach (var v in _vectors)
                    {
                        if (vec.AreParallel(v))
                        {
                            // One parallel match is enough to reject the element.
                            return false;
                        }
                    }

                    return true;
                }
            }

            return false;
        }

        public bool AllowReference(Reference refer, XYZ point)
        {
            return false;
        }
    }
}
