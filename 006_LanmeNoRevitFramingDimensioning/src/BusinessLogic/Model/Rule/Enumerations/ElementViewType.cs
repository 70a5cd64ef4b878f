namespace LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.Rule.Enumerations
{
    /// <summary>
    /// How an element lies in the view: along the view's right or up direction, cut by the view,
    /// at an angle, parallel to a section, or measured to its nearest element; after these, the kind
    /// of view a measurement is made in (plans, 3D, elevations), which a rule has no tab of its own for.
    /// </summary>
    public enum ElementViewType
    {
        Horizontal,
        Vertical,
        Section,
        Diagonal,
        ParallelSection,
        NearestElement,
        FramingPlan,
        StructuralPlan,
        TopFace_FoundationPlan,
        ThreeD,
        East_Elevation,
        West_Elevation,
    }
}
