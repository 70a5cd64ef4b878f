// Stands in for Revit's Autodesk.Revit.DB.Structure.Rebar: a bar (or bar set) whose centre lines, host and shape are as set; every position holds a bar.
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB.Structure
{
    public class Rebar : Element
    {
        /// <summary>Stand-in only: the centre line returned for every bar position.</summary>
        public IList<Curve> Centerlines { get; set; } = new List<Curve>();

        public int NumberOfBarPositions { get; set; } = 1;

        public int Quantity { get; set; } = 1;

        public RebarLayoutRule LayoutRule { get; set; } = RebarLayoutRule.Single;

        /// <summary>Stand-in only: the host returned by GetHostId.</summary>
        public ElementId HostId { get; set; } = ElementId.InvalidElementId;

        /// <summary>Stand-in only: the shape returned by GetShapeId.</summary>
        public ElementId ShapeId { get; set; } = ElementId.InvalidElementId;

        /// <summary>Stand-in only: the shape-driven description, when the bar has one.</summary>
        public RebarShapeDrivenAccessor ShapeDrivenAccessor { get; set; }

        /// <summary>Stand-in only: the free-form description, when the bar has one.</summary>
        public RebarFreeFormAccessor FreeFormAccessor { get; set; }

        public RebarPresentationMode PresentationMode { get; set; } = RebarPresentationMode.All;
        public double MaxSpacing { get; set; }
        /// <summary>Stand-in only: the views the bar is shown solid in.</summary>
        public HashSet<ElementId> SolidInViews { get; } = new HashSet<ElementId>();
        /// <summary>Stand-in only: the views the bar is shown unobscured in.</summary>
        public HashSet<ElementId> UnobscuredInViews { get; } = new HashSet<ElementId>();
        public void SetSolidInView(View view, bool solid) { if (solid) SolidInViews.Add(view.Id); else SolidInViews.Remove(view.Id); }
        public void SetUnobscuredInView(View view, bool unobscured) { if (unobscured) UnobscuredInViews.Add(view.Id); else UnobscuredInViews.Remove(view.Id); }

        public bool DoesBarExistAtPosition(int barPositionIndex) => barPositionIndex >= 0 && barPositionIndex < NumberOfBarPositions;

        public IList<Curve> GetCenterlineCurves(bool adjustForSelfIntersection, bool suppressHooks, bool suppressBendRadius, MultiplanarOption multiplanarOption, int barPositionIndex) =>
            Centerlines.ToList();

        public ElementId GetHostId() => HostId;

        public ElementId GetShapeId() => ShapeId;

        public bool IsRebarShapeDriven() => ShapeDrivenAccessor != null;

        public bool IsRebarFreeForm() => FreeFormAccessor != null;

        public RebarShapeDrivenAccessor GetShapeDrivenAccessor() => ShapeDrivenAccessor;

        public RebarFreeFormAccessor GetFreeFormAccessor() => FreeFormAccessor;

        public RebarPresentationMode GetPresentationMode(View view) => PresentationMode;

        public void SetPresentationMode(View view, RebarPresentationMode presentationMode) => PresentationMode = presentationMode;

        /// <summary>The parameter's value as a string parameter value (the stand-in keeps one value for every position).</summary>
        public ParameterValue GetParameterValueAtIndex(ElementId parameterId, int barPositionIndex)
        {
            Parameter parameter = GetOrderedParameters().FirstOrDefault(p => p.Id == parameterId);
            return parameter == null ? null : new StringParameterValue(parameter.AsString());
        }
    }
}
