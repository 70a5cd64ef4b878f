/*
 * What dimensioning needs to know of one rebar, bar set in a system, or item of a rebar container,
 * seen in a view: the bar's driving curve (its longest straight center line) with its direction,
 * start and the plane the bar lies in, its normal, spacing, layout, distribution path and diameter.
 * In the view's geometry every bar of a set shows the same number of lines side by side;
 * TakeEveryOtherLine is that number and StartTakingLinesFromIndex the middle one of them, so that
 * taking every TakeEveryOtherLine-th line from that index gives one line per bar. ApplySettings
 * sets how the rebar shows in a view (solid, unobscured, presentation, hidden).
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using LanmeNo.ElementUtils;
using LanmeNo.Geometry;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.Rule;
using LanmeNo.WorkshopDrawings.Dimensioning.Rebar;

namespace LanmeNo.Revit.FramingDimensioning.BusinessLogic.Measure.MeasureStrategies.Rebar.Helpper
{
    /// <summary>
    /// All derived state is computed once, by Initialize, during construction. Only
    /// TakeEveryOtherLine and StartTakingLinesFromIndex can be changed afterwards.
    /// </summary>
    public class RebarPredimensionInfo
    {
        public RebarPredimensionInfo(Element rebar, View view, bool isHiddenView)
        {
            // Each as-cast leaves null for a non-matching type. At most one of R, RIS and
            // Container is set, and all three stay null for any other element.
            R = rebar as Autodesk.Revit.DB.Structure.Rebar;
            RIS = rebar as RebarInSystem;
            Container = rebar as RebarContainer;
            RebarOrRebarInSystem = rebar;
            // Runs after the kind fields are set, because GetCenterLines branches on them.
            Initialize(view, isHiddenView);
        }

        public RebarPredimensionInfo(Autodesk.Revit.DB.Structure.Rebar rebar, View view, bool isHiddenView)
            : this((Element)rebar, view, isHiddenView)
        {
        }

        public RebarPredimensionInfo(RebarInSystem rebarInSystem, View view, bool isHiddenView)
            : this((Element)rebarInSystem, view, isHiddenView)
        {
        }

        /// <summary>
        /// With no view, Initialize stops early and the line counts keep their defaults. A
        /// container passed here gives no center lines, so RebarDrivingCurve stays null.
        /// </summary>
        public RebarPredimensionInfo(RebarContainer container)
            : this((Element)container, null, false)
        {
        }

        /// <summary>
        /// R and RIS stay null here. Shape, diameter and hiding therefore act on the whole
        /// container, not on the item.
        /// </summary>
        public RebarPredimensionInfo(RebarContainer container, RebarContainerItem item, View view, bool isHiddenView)
        {
            Container = container;
            RbContainerItem = item;
            RebarOrRebarInSystem = container;
            Initialize(view, isHiddenView);
        }

        public Autodesk.Revit.DB.Structure.Rebar R { get; }

        public RebarInSystem RIS { get; }

        public RebarContainer Container { get; }

        public RebarContainerItem RbContainerItem { get; }

        /// <summary>The rebar, the bar set in a system, or the container of the item.</summary>
        public Element RebarOrRebarInSystem { get; }

        public View V { get; private set; }

        public bool IsHiddenView { get; private set; }

        /// <summary>
        /// The defaults of 1 and 0 mean every line is taken from the first one, used when no count
        /// is derived.
        /// </summary>
        public int TakeEveryOtherLine { get; set; } = 1;

        public int StartTakingLinesFromIndex { get; set; }

        public RebarOverlapInfo OverlapInfo { get; } = new RebarOverlapInfo();

        public RebarShape Shape => RebarOrRebarInSystem.GetShape();

        /// <summary>
        /// Bar sets and container items have no R, so they report NumberWithSpacing.
        /// </summary>
        public RebarLayoutRule Layout => R?.LayoutRule ?? RebarLayoutRule.NumberWithSpacing;

        /// <summary>
        /// For a container, both sources are null and this gives 0.
        /// </summary>
        public double MaxSpacing => R?.MaxSpacing ?? RIS?.MaxSpacing ?? 0;

        /// <summary>
        /// An item's own normal is preferred over the normal of the element.
        /// </summary>
        public XYZ Normal => RbContainerItem?.Normal ?? RebarOrRebarInSystem.GetNormal();

        public Curve RebarDrivingCurve { get; private set; }

        public XYZ RebarDrivingCurveVec => RebarDrivingCurve?.GetVectorOfCurve();

        public XYZ RebarStartP => RebarDrivingCurve?.GetEndPoint(0);

        /// <summary>
        /// Recomputed from the driving curve on each read. It is null when no straight center line
        /// was found.
        /// </summary>
        public Line RebarDrivingCurveUnbound => RebarDrivingCurve == null ? null : Line.CreateUnbound(RebarStartP, RebarDrivingCurveVec);

        /// <summary>
        /// Null when either the driving curve or the normal is missing. The Initialize filter then
        /// skips the on-plane test.
        /// </summary>
        public Plane RebarPlaneWhereMainDrivingCurvesLies => RebarDrivingCurve == null || Normal == null ? null : Plane.CreateByNormalAndOrigin(Normal, RebarStartP);

        /// <summary>
        /// The item's path is checked first, then the bar set's, then the rebar's. Null comes back
        /// when none applies.
        /// </summary>
        public Line GetDistributionPath()
        {
            if (RbContainerItem != null)
            {
                return RbContainerItem.GetDistributionPath();
            }

            if (RIS != null)
            {
                return RIS.GetDistributionPath();
            }

            return R?.GetShapeDrivenAccessor()?.GetDistributionPath();
        }

        public double GetBarDiameter()
        {
            // AsDouble returns internal units. A missing parameter gives 0.
            return RebarOrRebarInSystem.get_Parameter(BuiltInParameter.REBAR_BAR_DIAMETER)?.AsDouble() ?? 0;
        }

        /// <summary>
        /// Solid and unobscured apply to rebar and bar sets, presentation mode only to rebar.
        /// Containers get only the hide step, which hides the whole element.
        /// </summary>
        public void ApplySettings(RebarCommonMeasureSettings settings, View view)
        {
            if (R != null)
            {
                R.SetSolidInView(view, settings.SetSolidInView);
                R.SetUnobscuredInView(view, settings.SetUnobscuredInView);
                R.SetPresentationMode(view, settings.PresentationMode);
            }
            else if (RIS != null)
            {
                RIS.SetSolidInView(view, settings.SetSolidInView);
                RIS.SetUnobscuredInView(view, settings.SetUnobscuredInView);
            }

            if (settings.HideInView)
            {
                view.HideElements(new List<ElementId> { RebarOrRebarInSystem.Id });
            }
        }

        /// <summary>
        /// Area reinforcement hosts map to RebarInSystemArea and path reinforcement hosts to
        /// RebarInSystemPath. Any other system maps to Rebar.
        /// </summary>
        public static RebarSystemType GetRebarSystemType(RebarInSystem rebarInSystem)
        {
            var system = rebarInSystem.Document.GetElement(rebarInSystem.SystemId);
            if (system is AreaReinforcement)
            {
                return RebarSystemType.RebarInSystemArea;
            }

            return system is PathReinforcement ? RebarSystemType.RebarInSystemPath : RebarSystemType.Rebar;
        }

        private void Initialize(View view, bool isHiddenView)
        {
            V = view;
            IsHiddenView = isHiddenView;
            // Arcs are skipped by OfType<Line>. Among the straight center lines, the longest
            // becomes the driving curve.
            RebarDrivingCurve = GetCenterLines().OfType<Line>().OrderByDescending(l => l.Length).FirstOrDefault();
            if (view == null || RebarDrivingCurve == null)
            {
                return;
            }

            var plane = RebarPlaneWhereMainDrivingCurvesLies;
            // Counts distinct view lines that are parallel to the driving vector in either sense
            // and lie on the bar plane within 0.001.
            var lines = RebarDimensionManager.GetAlllinesInGeometry(this)
                .Where(l => l.Direction.IsVectorsEqualAnySide(RebarDrivingCurveVec))
                .Where(l => plane == null || PlaneUtils.LineLiesOnThePlane(plane, l, 0.001))
                .Distinct(new LineComparer())
                .Count();
            // Only a Rebar reports its bar positions. A bar set or container item counts as one
            // bar.
            var bars = R?.NumberOfBarPositions ?? 1;
            if (lines >= bars && bars > 0)
            {
                TakeEveryOtherLine = lines / bars;
                StartTakingLinesFromIndex = TakeEveryOtherLine / 2;
            }
        }

        private IEnumerable<Curve> GetCenterLines()
        {
            if (RbContainerItem != null)
            {
                // A null result from the utility is replaced by an empty list.
                return RebarUtils.GetRebarCenterLines(RbContainerItem, false, true, true) ?? new List<Curve>();
            }

            // A container without an item gives no center lines here.
            return RebarOrRebarInSystem is Autodesk.Revit.DB.Structure.Rebar || RebarOrRebarInSystem is RebarInSystem
                ? RebarUtils.GetRebarCenterLines(RebarOrRebarInSystem)
                : new List<Curve>();
        }
    }
}
