/*
 * Adapts a window so that details are measured on the window's own faces while the base host is
 * set up from the element hosting the window. Initialize stores the window before passing its host
 * on, so Window is set before base initialization runs. Facing comes from the window instance.
 */
using System.Collections.Generic;
using LanmeNo.Revit.InsertExtensions.Model.Base;
using LanmeNo.ElementUtils;
using Autodesk.Revit.DB;
using LanmeNo.Geometry;

namespace LanmeNo.Revit.InsertExtensions.Model.Hosts;

public class WindowHost(FamilyInstance window, Document currentProjectDocument)
    : ElementHost(window, currentProjectDocument, false, false, false)
{
    public FamilyInstance Window { get; set; }

    protected override List<Face> DimensionFaces => Window.GetFacesAll();

    public override bool IsFacesInsideHost => true;

    public override XYZ GetFacingOrientation()
    {
        return Window.FacingOrientation;
    }

    public override Line GetLocationLine()
    {
        var locLine = ToModelCoordinates((_element.Instance.Location as LocationCurve).Curve) as Line;
        return locLine;
    }

    public override XYZ GetLocationLineDirection() => GetLocationLine().Direction;

    protected override void Initialize(Element element, Document currentProjectDocument)
    {
        // This must come before the base call, because DimensionFaces and GetFacingOrientation
        // read Window.
        Window = (FamilyInstance)element;
        base.Initialize(Window.Host, currentProjectDocument);
    }
}
