/*
 * Wraps a Revit element that is either a Rebar or a RebarInSystem and exposes it through the typed
 * properties R and RIS, with slots for a view and a rebar container. Create is the checked entry
 * point: it rejects any element that is neither type.
 */
using LanmeNo.Geometry;
using LanmeNo.Geometry.Extensions;
using LanmeNo.Utilities;
using static LanmeNo.Geometry.VectorUtils;

namespace LanmeNo.ElementUtils;

public class RebarElement {
    public View V;

    public RebarElement() {
    }

    /// <summary>
    /// Each "as" cast gives null on a type mismatch, so a bar element sets exactly one of R or RIS,
    /// and any other element leaves both null.
    /// </summary>
    public RebarElement(Element rebar, View3D view) {
        R = rebar as Rebar;
        RIS = rebar as RebarInSystem;
        V = view;
    }

    public RebarInSystem RIS { get; set; }
    /// <summary>
    /// Neither constructor nor Create assigns this property.
    /// </summary>
    public Element RebarOrRebarInSystem { get; set; }
    public Rebar R { get; set; }
    public RebarContainerItem RbContainerItem { get; set; }
    public RebarContainer RbContainer { get; set; }

    public void SetSolidInView(View3D view3d) {
        SetSolidInView(view3d, true);
    }

    public void SetSolidInView(View3D view3d, bool isSolid) {
    }

    public bool IsSolidInView(View3D view3d) {
        return false;
    }

    /// <summary>
    /// Returns null for anything but Rebar or RebarInSystem, and leaves the view null.
    /// </summary>
    public static RebarElement Create(Element element) {
        if (element is Rebar || element is RebarInSystem) {
            var re = new RebarElement(element, null);
            if (re.R != null || re.RIS != null) return re;
        }

        return null;
    }
}
