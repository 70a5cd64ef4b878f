/*
 * Finds elements of one document whose bounding boxes come within a set distance of a host's
 * outline, as connection candidates. The host outline is taken in the main model's coordinates.
 * When a document transform is given, the outline is first mapped back into the searched
 * document's space. Category, curve-driven, bounding-box, host-exclusion and validity filters are
 * chained on one collector. Each hit goes to the caller's selector with an identity transform.
 */
using LanmeNo.Geometry;
using Autodesk.Revit.DB;
using LanmeNo.Revit.Extentions;
using LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.Model;
using LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Rules;
using LanmeNo.Revit.InsertExtensions.Model;
using LanmeNo.Revit.InsertExtensions.Model.Base;
using Document = Autodesk.Revit.DB.Document;

namespace LanmeNo.Revit.InsertExtensions.Searching.ElementSearchers
{
    public class ElementByBoundingBoxSearcher : IElementSearcher
    {
        private readonly Document _currentDocument;
        /// <summary>
        /// Categories read once from the global settings at construction. If every configured
        /// category is in this set, the curve-driven restriction is skipped.
        /// </summary>
        private readonly HashSet<long> _allowedPointbasedCategories;

        private readonly ConnTypeSettings _connectionSettings;
        private readonly ElementHost _host;
        private readonly Transform _documentTransform;
        private readonly Document _mainDocument;

        public ElementByBoundingBoxSearcher(ElementHost host, Document currentDocument, ConnTypeSettings connectionSettings, Transform documentTransform, Document mainDocument)
        {
            _currentDocument = currentDocument;
            _mainDocument = mainDocument;
            _documentTransform = documentTransform;
            _host = host;
            _connectionSettings = connectionSettings;
            _allowedPointbasedCategories = SmartDetailsGlobalSettings.GetAllowedPointBasedElementsInConnectionIntersectionSearch();
        }

        /// <summary>
        /// Returns the selector's results, or an empty sequence when there is no document or the
        /// collector setup throws. The trailing Where and Select are deferred, so the validity
        /// predicate and the selector run when the caller enumerates, outside this try.
        /// </summary>
        public IEnumerable<T> GetIntersectingElements<T>(Func<Element, Transform, T> selector)
        {
            try
            {
                if (_currentDocument != null)
                {
                    var boundingBox = _host.GetOutline();

                    // The transform maps the searched document into main-model space. Its inverse
                    // is applied to all eight corners, because a rotated box has corners that the
                    // min and max points alone would miss.
                    if (_documentTransform != null)
                    {
                        var min = boundingBox.MinimumPoint;
                        var max = boundingBox.MaximumPoint;
                        var inverse = _documentTransform.Inverse;
                        boundingBox = BoundingBoxUtils.GetOutlineFromPoints([
                            inverse.OfPoint(new XYZ(min.X, min.Y, min.Z)),
                            inverse.OfPoint(new XYZ(max.X, min.Y, min.Z)),
                            inverse.OfPoint(new XYZ(min.X, max.Y, min.Z)),
                            inverse.OfPoint(new XYZ(max.X, max.Y, min.Z)),
                            inverse.OfPoint(new XYZ(min.X, min.Y, max.Z)),
                            inverse.OfPoint(new XYZ(max.X, min.Y, max.Z)),
                            inverse.OfPoint(new XYZ(min.X, max.Y, max.Z)),
                            inverse.OfPoint(new XYZ(max.X, max.Y, max.Z))]);
                    }

                    var searchingDistance = _connectionSettings.MaximalSearchingDistance;

                    var collector = new FilteredElementCollector(_currentDocument);
                    // Example: with categories {Walls, Pipes}, where Pipes is not in the allowed
                    // set, walls stay in play because WhereElementIsCurveDriven is skipped. An
                    // empty category list also skips it, since All is true on an empty list.
                    if (!_connectionSettings.Categories.All(c => _allowedPointbasedCategories.Contains((long)c)))
                    {
                        if (_connectionSettings.Categories.All(c => (long)c != (long)BuiltInCategory.OST_Walls))
                            collector.WhereElementIsCurveDriven();
                    }

                    // The search distance is the tolerance of BoundingBoxIntersectsFilter, so
                    // boxes within that gap of the outline also match. The host's own id is
                    // excluded so it never reports itself. Results get an identity transform
                    // because they stay in their own document's coordinates.
                    return collector
                        .WhereElementIsNotElementType()
                        .WherePasses(new ElementMulticategoryFilter(_connectionSettings.Categories))
                        .WherePasses(new BoundingBoxIntersectsFilter(boundingBox, searchingDistance))
                        .Excluding(_host.GetHostId())
                        .Where(IntersectionsFinder.GetValidAroundElementPredicate(_connectionSettings, _mainDocument))
                        .Select(e => selector(e, Transform.Identity));
                }
            }
            catch { }

            return [];
        }
    }
}
