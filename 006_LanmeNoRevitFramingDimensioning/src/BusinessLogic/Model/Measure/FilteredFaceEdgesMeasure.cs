/*
 * Measures a face using only a list of edges that the caller supplies, instead of every edge of
 * the face; all other behaviour comes from FaceMeasure.
 */
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.DTOs;
using Autodesk.Revit.DB;
using System.Collections.Generic;

namespace LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.Measure
{
    public class FilteredFaceEdgesMeasure: FaceMeasure
    {
        private readonly IEnumerable<EdgeWithTransform> _filteredFaceEdges = new List<EdgeWithTransform>();

        public FilteredFaceEdgesMeasure(Face face, Transform transform, XYZ xView, XYZ yView, List<EdgeWithTransform> filteredFaceEdges) : base(face, transform, xView, yView)
        {
            // The field initializer runs before the base constructor, so the base's Initialize saw
            // an empty edge list; Initialize runs again once the real list is stored.
            _filteredFaceEdges = filteredFaceEdges;
            Initialize();
        }

        public override IEnumerable<EdgeWithTransform> GetEdgesWithTransform()
        {
            return _filteredFaceEdges;
        }
    }
}
