/*
 * Sorts an element's faces into inside faces, which bound an opening in some face, and outside
 * faces. Every face's inner-loop curves are first pooled into one list. Each face is then tested:
 * if any curve of its outer loops matches a pooled curve in either direction within 0.0001, it is
 * inside. Every face gets a back-reference to the element. When no face ends up outside, the
 * inside faces are returned as outside faces, so callers still receive geometry.
 */
using LanmeNo.Geometry;
using LanmeNo.Geometry.Extensions;
using LanmeNo.GeometryAnalyzer.Analyzers;
using Autodesk.Revit.DB;

namespace LanmeNo.GeometryAnalyzer.GeometryParsers
{
    public static class InnerFacesParser
    {
        public static IList<FaceAndTransfom> OutsideFaces(this Element element, View view = null)
        {
            // Same classification as the overload below, with the inside faces discarded.
            return OutsideFaces(element, out _, view);
        }

        public static IList<FaceAndTransfom> OutsideFaces(this Element element, out IList<FaceAndTransfom> insideFaces,
            View view = null)
        {
            // Fine detail is the default, and a given view's detail level replaces it.
            var opt = new Options { ComputeReferences = true, DetailLevel = ViewDetailLevel.Fine };
            if (view != null)
            {
                opt = new Options { ComputeReferences = true, DetailLevel = view.DetailLevel };
            }

            var faces = element.GetFacesAll(opt, true);

            // The curves are pooled before any face is tested, so a face is matched against the
            // openings of every face of the element.
            var innerCurves = GetInnerCurveLoops(faces);

            var outsideFaces = new List<FaceAndTransfom>();

            insideFaces = new List<FaceAndTransfom>();
            foreach (var faceInfo in faces)
            {
                // A face whose loops throw is added to neither list, but it still gets its element
                // set below.
                try
                {
                    if (BaseProfileManager.GetOuterLoopsFromFace(faceInfo.Face)
                        .Any(outerCurve =>
                            innerCurves.Any(innerCurve => innerCurve.AreEqualInAnyDirection(outerCurve, 0.0001))))
                    {
                        insideFaces.Add(faceInfo);
                    }
                    else
                    {
                        outsideFaces.Add(faceInfo);
                    }
                }
                catch
                {
                }

                faceInfo.Element = element;
            }

            // If every face was inside, a copy of the inside list is returned; an element with no
            // faces gives an empty list.
            if (!outsideFaces.Any())
            {
                outsideFaces = insideFaces.ToList();
            }

            return outsideFaces;
        }

        private static List<Curve> GetInnerCurveLoops(IEnumerable<FaceAndTransfom> faces)
        {
            var innerCurves = new List<Curve>();
            foreach (var faceInfo in faces)
            {
                var face = faceInfo.Face;
                var results = BaseProfileManager.GetInnerLoopsFromFace(face);

                if (results.Any())
                {
                    // The loops are flattened into single curves, so which loop a curve came from
                    // is lost.
                    innerCurves.AddRange(results.SelectMany(x => x));
                }
            }

            return innerCurves;
        }
    }
}
