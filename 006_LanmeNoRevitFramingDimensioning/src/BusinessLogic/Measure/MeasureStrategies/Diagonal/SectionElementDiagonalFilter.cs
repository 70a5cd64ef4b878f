/*
 * Filters section element measurements by rotation status, keeping those that equal the required
 * status or, when negated, all the others.
 */
using System.Collections.Generic;
using System.Linq;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.Measure;
using LanmeNo.Revit.FramingDimensioning.Common.Searching;

namespace LanmeNo.Revit.FramingDimensioning.BusinessLogic.Measure.MeasureStrategies.Diagonal
{
    public class SectionElementDiagonalFilter : ISearcher<ElementWithFaceMeasure>
    {
        private readonly SectionElementRotatedStatus _requiredStatus;
        private readonly bool _negate;

        public SectionElementDiagonalFilter(SectionElementRotatedStatus requiredStatus, bool negate)
        {
            _negate = negate;
            _requiredStatus = requiredStatus;
        }

        /// <summary>
        /// Returns a lazy query, so the status comparison runs only when the caller enumerates the
        /// result; the items themselves are passed through as they are.
        /// </summary>
        public IEnumerable<ElementWithFaceMeasure> Search(IEnumerable<ElementWithFaceMeasure> items)
        {
            if (_negate)
            {
                return items.Where(x => x.SectionElementRotatedStatus != _requiredStatus);
            }

            return items.Where(x => x.SectionElementRotatedStatus == _requiredStatus);
        }
    }
}
