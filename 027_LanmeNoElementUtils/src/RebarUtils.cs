/*
 * Static helpers that read host, shape, centerlines, distribution path, normal and direction from
 * Revit rebar elements, plus set and single-bar tests and rebar queries by parameter and host.
 * Many accessors wrap the API call in try/catch and return null or an empty list on failure, so
 * callers must check results. The Element extension methods switch on Rebar versus RebarInSystem
 * and delegate to the typed overloads. GetRebarOrientation builds on GetRebarDirection, and
 * GetRebarDirectionFromLongestLine builds on the Element centerline overload.
 */
using LanmeNo.Geometry.Extensions;
using LanmeNo.Utilities;
using static LanmeNo.Geometry.VectorUtils;
using Extensions = LanmeNo.Utilities.Extensions;

namespace LanmeNo.ElementUtils;

public static class RebarUtils {
    public static Element GetHost(Rebar rebar) {
        // Stays null when the rebar or its document is null, or when the host lookup throws.
        Element host = null;
        try {
            if (rebar != null && rebar.Document != null) {
                var host_Id = rebar.GetHostId();
                if (host_Id != null) host = CollectorUtils.GetElement(rebar.Document, host_Id);
            }
        }
        catch {
        }

        return host;
    }

    public static RebarShape GetRebarShape(Rebar rebar) {
        RebarShape shape = null;
        try {
            // GetRebarShapeId yields null on failure, so this check skips the lookup. The "as"
            // cast yields null if the element found is not a RebarShape.
            if (rebar != null && GetRebarShapeId(rebar) != null)
                shape = CollectorUtils.GetElement(rebar.Document, GetRebarShapeId(rebar)) as RebarShape;
        }
        catch {
        }

        return shape;
    }


    /// <summary>
    /// Concatenates the centerlines of every bar position in position order and skips positions
    /// where DoesBarExistAtPosition reports no bar.
    /// </summary>
    public static List<Curve> GetRebarCenterLines(Rebar r, bool adjustForSelfIntersection,
        bool suppressHooks, bool suppressBendRadius, MultiplanarOption multiplanarOption = MultiplanarOption.Include_AllMultiplanarCurves) {
        var crvs = new List<Curve>();
        try {

            //该构件实际数量，
            for (var i = 0; i < r.NumberOfBarPositions; i++)
                try {
                    //该位置是否存在构件
                    if (r.DoesBarExistAtPosition(i)) {
                        // The inner try isolates each position, so a failure at one position does
                        // not stop the later ones.
                        var curves = r.GetCenterlineCurves(adjustForSelfIntersection, suppressHooks,
                                suppressBendRadius, multiplanarOption, i)
                            as List<Curve>;
                        if (!CollectionUtils.IsNullOrEmptyIList(curves)) crvs.AddRange(curves);
                    }
                }
                catch {
                }
        }
        catch {
        }

        return crvs;
    }

    /// <summary>
    /// Unlike the Rebar overload, this one has no try/catch, so API exceptions reach the caller.
    /// </summary>
    public static List<Curve> GetRebarCenterLines(RebarInSystem ris, bool adjustForSelfIntersection,
        bool suppressHooks, bool suppressBendRadius) {
        var crvs =
            ris.GetCenterlineCurves(adjustForSelfIntersection, suppressHooks, suppressBendRadius) as List<Curve>;
        return crvs;
    }

    /// <summary>
    /// Like the RebarInSystem overload, this one lets API exceptions reach the caller.
    /// </summary>
    public static List<Curve> GetRebarCenterLines(RebarContainerItem rci, bool adjustForSelfIntersection,
        bool suppressHooks, bool suppressBendRadius) {
        var crvs =
            rci.GetCenterlineCurves(adjustForSelfIntersection, suppressHooks, suppressBendRadius) as List<Curve>;
        return crvs;
    }


    public static Curve GetRebarDistributionPath(Rebar r) {
        try {
            // Goes through the shape-driven accessor. If that call fails, the catch returns null.
            return r.GetShapeDrivenAccessor().GetDistributionPath();
        }
        catch {
        }

        return null;
    }

    /// <summary>
    /// A shape-driven bar gives the accessor's Normal. Otherwise the result is the direction of the
    /// first curve of the free-form custom distribution path.
    /// </summary>
    public static XYZ GetRebarNormal(Rebar r) {
        try {
            if (r.IsRebarShapeDriven()) {
                var rsda = r.GetShapeDrivenAccessor();
                if (rsda != null) return rsda.Normal;
            }

            var rffa = r.GetFreeFormAccessor();
            if (rffa != null) return rffa.GetCustomDistributionPath().FirstOrDefault().Direction();
        }
        catch {
        }

        return null;
    }

    public static XYZ GetRebarInSystemNormal(RebarInSystem r) {
        try {
            return r.Normal;
        }
        catch {
        }

        return null;
    }

    public static Curve GetRebarDistributionPath(RebarInSystem ris) {
        try {
            return ris.GetDistributionPath();
        }
        catch {
        }

        return null;
    }

    public static Curve GetRebarDistributionPath(RebarContainerItem rci) {
        try {
            return rci.GetDistributionPath();
        }
        catch {
        }

        return null;
    }

    public static ElementId GetRebarShapeId(Rebar r) {
        try {
            return r.GetShapeId();
        }
        catch {
        }

        return null;
    }

    public static XYZ GetRebarDirection(Rebar rebar) {
        try {
            // Uses the first centerline curve of bar position 0, with hooks and bend radii kept.
            var crv = rebar.GetCenterlineCurves(false, false,
                    false, MultiplanarOption.Include_AllMultiplanarCurves, 0)
                .FirstOrDefault();
            // A straight first curve gives its Direction. Any other curve type goes through
            // GetVectorOfCurve.
            if (crv is Line) return (crv as Line).Direction;
            return crv.GetVectorOfCurve();
        }
        catch {
        }

        return null;
    }

    public static XYZ GetRebarDirectionFromLongestLine(this Element rebar) {
        try {
            // Only straight segments are ranked, by approximate length. For example, an L bar with
            // legs of 2.0 and 0.5 gives the direction of the 2.0 leg.
            var crv = GetRebarCenterLines(rebar)
                .Where(x => x is Line)
                .OrderByDescending(x => x.ApproximateLength)
                .FirstOrDefault();

            if (crv is Line) return (crv as Line).Direction;
            return crv.GetVectorOfCurve();
        }
        catch {
        }

        return null;
    }

    public static RebarOrientation GetRebarOrientation(Rebar rebar) {
        var res = RebarOrientation.None;
        var v = GetRebarDirection(rebar);
        // Horizontal means dropping Z leaves the vector unchanged within tolerance, e.g. (1,0,0).
        // Vertical means dropping X and Y does, e.g. (0,0,1). A sloped vector such as (1,0,1)
        // stays None.
        if (v == null || v.IsZeroLength())
            res = RebarOrientation.None;
        else if (new XYZ(v.X, v.Y, 0).IsAlmostEqualTo(v))
            res = RebarOrientation.Horizontal;
        else if (new XYZ(0, 0, v.Z).IsAlmostEqualTo(v)) res = RebarOrientation.Vertical;

        return res;
    }

    public static RebarShape GetShape(this Element reb) {
        // A Rebar resolves its shape through GetRebarShapeId and a RebarInSystem through its
        // RebarShapeId property. Neither path is wrapped in try/catch.
        if (reb is Rebar rb) return CollectorUtils.GetElement(rb.Document, GetRebarShapeId(rb)) as RebarShape;
        if (reb is RebarInSystem ris)
            return CollectorUtils.GetElement(ris.Document, ris.RebarShapeId) as RebarShape;
        return null;
    }

    public static XYZ GetNormal(this Element rebar) {
        try {
            // Delegates Rebar to GetRebarNormal and reads Normal directly for RebarInSystem. Any
            // exception gives null.
            if (rebar is Rebar rb) return GetRebarNormal(rb);
            if (rebar is RebarInSystem ris) return ris.Normal;
        }
        catch {
        }

        return null;
    }

    public static List<Curve> GetRebarCenterLines(Element rebar) {
        // Rebar curves keep hooks and bend radii, while RebarInSystem curves suppress both. Other
        // element types give an empty list.
        if (rebar is Rebar rb) return GetRebarCenterLines(rb, false, false, false);
        if (rebar is RebarInSystem ris) return GetRebarCenterLines(ris, false, true, true);
        return new List<Curve>();
    }


    public static bool IsRebarSet(this Element element) {
        // Only rebar-category elements qualify. A Rebar is a set when its Quantity exceeds 1, and
        // any RebarInSystem counts as a set.
        if (CategoryUtils.IsElementOfCategory(element, BuiltInCategory.OST_Rebar))
            if (element is Rebar r)
                return r.Quantity > 1;
            else if (element is RebarInSystem) return true;

        return false;
    }

    public static bool IsSingleBar(this Element element) {
        // True only for a Rebar whose layout rule is Single, so a RebarInSystem always returns
        // false.
        if (CategoryUtils.IsElementOfCategory(element, BuiltInCategory.OST_Rebar))
            if (element is Rebar r)
                return r.LayoutRule == RebarLayoutRule.Single;
        return false;
    }

    public static IList<Element> GetRebarNumber(Document doc, Rebar rebar) {
        IList<Element> elements = new List<Element>();
        try {
            // Reads the string value at bar index 0 of a parameter with a fixed id. A non-string
            // value or any other failure leaves the result list empty.
            var mark = (rebar.GetParameterValueAtIndex(Utilities.Extensions.ElementIdWrapper.Create(-1154616L),
                0) as StringParameterValue).Value;
            var valueProvider = new ParameterValueProvider(
                Utilities.Extensions.ElementIdWrapper.Create(-1154616L));
            FilterStringRuleEvaluator ruleEvaluator = new FilterStringEquals();
            // Exact string equality on that same parameter id, so the input rebar matches itself
            // when it is in the view.
            var filterParameterFilter = new ElementParameterFilter(new FilterStringRule(valueProvider, ruleEvaluator,
                mark));

            // Limited to the active view, so the result depends on which view is active when this
            // is called.
            FilteredElementCollector collection = new(doc, doc.ActiveView.Id);
            collection.OfCategory(BuiltInCategory.OST_Rebar).WherePasses(filterParameterFilter);
            elements = collection.ToElements();
        }
        catch {
        }

        return elements;
    }

    public static IList<Rebar> GetRebarsInElementHost(Document doc, List<Element> elements) {
        // Keeps only Rebar elements and takes one per host id, so each host is queried once. Every
        // rebar in each valid host is returned, e.g. three selected bars in two hosts yield all
        // rebars of those two hosts. Invalid hosts add nothing.
        return elements.Where(s => s is Rebar).GroupBy(s => (s as Rebar).GetHostId()).Select(g => g.First()).SelectMany(s => {
            var rebars = new List<Rebar>();
            var hostId = (s as Rebar).GetHostId();
            var host = RebarHostData.GetRebarHostData(doc.GetElement(hostId));
            if (host != null && host.IsValidHost()) rebars = host.GetRebarsInHost().ToList();
            return rebars;
        }).ToList();
    }
}
