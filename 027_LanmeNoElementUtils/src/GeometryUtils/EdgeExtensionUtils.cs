/*
 * Turns an element's geometry into a flat list of curves. The overloads all funnel into the
 * Options version, which gathers solids with their transforms and converts every edge of every
 * face loop into a model-space curve. When asked to, and nothing was found, it falls back to rebar
 * centerlines or distribution paths. After that it tries geometry that includes non-visible
 * objects, taking lines, solid edges and instance lines. All exceptions are swallowed, so callers
 * receive whatever curves were gathered before a failure.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;

namespace LanmeNo.ElementUtils.GeometryUtils
{
    /// <summary>
    /// Stateless helpers; each call builds its own Options and result list.
    /// </summary>
    public static class EdgeExtensionUtils
    {
        /// <summary>
        /// Returns curves of edges if applicable.  NON Generic, all other tass still need iteration.  
        /// Gets curves in an XYZ up, left-to-right, etc. orientation. 
        /// </summary>
        /// <param name="el"></param>
        /// <param name="v"></param>
        /// <param name="recursivePredicate"></param>
        /// <returns></returns>
        public static List<Curve> GetEdgesAsCurves(Element el, View v, System.Predicate<Element> recursivePredicate = null)
        {
            // Geometry is read through this view, and the fallback paths are switched off.
            Options opt = new Options() { View = v };
            return GetEdgesAsCurves(el, opt, recursivePredicate, false);
        }
        /// <summary>
        /// Returns curves of edges if applicable.  NON Generic, all other tass still need iteration.  
        /// If forceGettingCurvesIfCantFindNormally is true, rebar centerlines and hidden geometry are also tried when no curves are found.
        /// Gets curves in an XYZ up, left-to-right, etc. orientation. 
        /// </summary>
        /// <param name="el"></param>
        /// <param name="forceGettingCurvesIfCantFindNormally"></param>
        /// <returns></returns>
        public static List<Curve> GetEdgesAsCurves(Element el, bool forceGettingCurvesIfCantFindNormally = false)
        {
            // Default Options with no view and no recursion filter, passing the fallback flag
            // through.
            return GetEdgesAsCurves(el, new Options(), (System.Predicate<Element>)null, forceGettingCurvesIfCantFindNormally);
        }
        /// <summary>
        /// Returns curves of edges if applicable.  NON Generic, all other tass still need iteration.  
        /// If forceGettingCurvesIfCantFindNormally is true, rebar centerlines and hidden geometry are also tried when no curves are found.
        /// Gets curves in an XYZ up, left-to-right, etc. orientation. 
        /// </summary>
        /// <param name="el"></param>
        /// <param name="opt"></param>
        /// <param name="recursivePredicate"></param>
        /// <param name="forceGettingCurvesIfCantFindNormally"></param>
        /// <returns></returns>
        public static List<Curve> GetEdgesAsCurves(Element el, Options opt, System.Predicate<Element> recursivePredicate = null, bool forceGettingCurvesIfCantFindNormally = false)
        {
            // Accumulates every result; if a later step throws, the curves already added are still
            // returned.
            List<Curve> owner = new List<Curve>();
            try
            {
                List<LanmeNo.Geometry.SolidUtils.SolidAndTransform> solidsAndTransform = new List<LanmeNo.Geometry.SolidUtils.SolidAndTransform>();
                // The predicate is forwarded to the solid gatherer unchanged.
                SolidExtensionUtils.GetSolidsAndTransforms(el, ref solidsAndTransform, true, opt, recursivePredicate);
                owner = GetCurvesFromSolid(solidsAndTransform);
                if (forceGettingCurvesIfCantFindNormally)
                {
                    if (el is Rebar || el is RebarInSystem)
                    {
                        // Rebar fallback applies only when the solids yielded no curves at all.
                        if (owner.Count == 0)
                        {
                            //---now try getting accurate rebar:
                            List<Curve> curves = new List<Curve>();
                            var r = el as Rebar;

                            if (r != null)
                            {
                                // Each bar position has its own centerline set, so the curves of
                                // all positions are accumulated.
                                for (int B = 0; B < r.NumberOfBarPositions; B++)
                                {
                                    // Only planar curves are requested, for bar position B.
                                    IList<Curve> iCurves = r.GetCenterlineCurves(true, false, false, MultiplanarOption.IncludeOnlyPlanarCurves, B);
                                    if (r.IsRebarShapeDriven())
                                    {
                                        // Shape-driven bar curves are moved by the per-position
                                        // transform; other bars are added as returned.
                                        Transform Tf = r.GetShapeDrivenAccessor().GetBarPositionTransform(B);
                                        foreach (var c in iCurves)
                                        {
                                            owner.Add(c.CreateTransformed(Tf));
                                        }
                                    }
                                    else
                                    {
                                        foreach (var c in iCurves)
                                        {
                                            owner.Add(c);
                                        }
                                    }
                                }
                            }
                            //-- now dealing with rebar system scenario
                            var rSys = el as RebarInSystem;
                            if (rSys != null)
                            {
                                // Filled only for RebarInSystem, so for a plain Rebar the line
                                // loop below adds nothing.
                                curves = rSys.GetCenterlineCurves(true, true, true).ToList();
                                var rSysLine = RebarUtils.GetRebarDistributionPath(rSys) as Line;
                                if (rSysLine != null)
                                {
                                    var l = rSysLine.Origin;
                                    // A distribution path starting at the model origin is
                                    // re-anchored at the first centerline line's origin, when
                                    // there is one.
                                    if (l.IsZeroLength())
                                    {
                                        var l2 = curves.FirstOrDefault(x => x is Line) as Line;
                                        if (l2 != null)
                                            l = l2.Origin;
                                    }
                                    // Rebuilds the path as a bound segment. Origin (0,0,0), length
                                    // 10 and direction (1,0,0) give an end of (10,0,0).
                                    var l1 = l + (rSysLine.Length * rSysLine.Direction);
                                    var l5 = Line.CreateBound(l, l1);
                                    owner.Add(l5);
                                }
                            }
                            // Only Line centerlines are rebuilt from Origin, Length and Direction;
                            // arcs and other curves are dropped.
                            foreach (var cv in curves)
                            {
                                var l = cv as Line;
                                if (l != null)
                                {
                                    var l3 = l.Origin;
                                    var l4 = l3 + (l.Length * l.Direction);
                                    var l5 = Line.CreateBound(l3, l4);
                                    owner.Add(l5);
                                }
                            }
                        }
                    }
                    // Runs for any element type, including rebar whose centerline attempt still
                    // found nothing.
                    if (owner.Count == 0)
                    {
                        //try hidden elements, Rebar, but called Coded Geometry
                        Options oE = new Options() { IncludeNonVisibleObjects = true };
                        // A null geometry result makes the loop throw, which the outer catch
                        // absorbs, so the list stays empty.
                        var v = el.get_Geometry(oE);
                        foreach (var geoObject in v)
                        {
                            var l = geoObject as Line;
                            if (l != null)
                            {
                                var l3 = l.Origin;
                                var l4 = l.Origin + (l.Length * l.Direction);
                                var l5 = Line.CreateBound(l3, l4);
                                owner.Add(l5);
                            }
                            else
                            {
                                var s = geoObject as Solid;
                                if (s != null)
                                {
                                    EdgeArray edgs = s.Edges;
                                    // Solid edges here are added without any transform.
                                    owner.AddRange(LanmeNo.Geometry.EdgeUtils.GetEdgesAsCurves(edgs));
                                }
                                else
                                {
                                    var geoInst = geoObject as GeometryInstance;
                                    if (geoInst != null)
                                    {
                                        // Only lines inside the symbol are taken, mapped by the
                                        // instance transform; solids inside instances are ignored.
                                        var sgeo = geoInst.SymbolGeometry;
                                        foreach (var so in sgeo)
                                        {
                                            var l6 = so as Line;
                                            if (l6 != null)
                                            {
                                                var l3 = l6.Origin;
                                                var l4 = l6.Origin + (l6.Length * l6.Direction);
                                                var l5 = Line.CreateBound(l3, l4);
                                                owner.Add(l5.CreateTransformed(geoInst.Transform));
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch
            {
                //ignore
            }
            return owner;
        }

        /// <summary>
        /// Converts every edge of every face loop. An edge shared by two faces appears twice, so a
        /// box gives 24 curves for its 12 edges.
        /// </summary>
        public static List<Curve> GetCurvesFromSolid(IEnumerable<LanmeNo.Geometry.SolidUtils.SolidAndTransform> solids)
        {
            List<Curve> owner = new List<Curve>();
            foreach (var s in solids)
            {
                foreach (Face f in s.Solid.Faces)
                {
                    foreach (EdgeArray edgs in f.EdgeLoops)
                    {
                        foreach (Edge e in edgs)
                        {
                            Curve c = e.AsCurve();
                            // A transform is applied only when present and not the identity, which
                            // avoids copying curves that would not move.
                            if (s.T != null && !s.T.IsIdentity)
                                owner.Add(c.CreateTransformed(s.T));
                            else
                            {
                                owner.Add(c);
                            }
                        }
                    }
                }
            }
            return owner;
        }

        /// <summary>
        /// Returns the face's edge curves in the face's own coordinates with no transform. On an
        /// exception it returns those gathered so far.
        /// </summary>
        public static List<Curve> GetEdgesAsCurves(Face face)
        {
            List<Curve> crvs = new List<Curve>();
            try
            {
                var edgs = face.EdgeLoops;
                foreach (EdgeArray array in edgs)
                {
                    crvs.AddRange(array.Cast<Edge>().Select(e => e.AsCurve()));
                }
            }
            catch
            {
                //ignore
            }
            return crvs;
        }
    }
}
