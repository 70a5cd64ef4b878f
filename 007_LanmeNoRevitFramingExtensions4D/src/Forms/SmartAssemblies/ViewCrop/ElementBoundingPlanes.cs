/*
 * The planes bounding the main element of an assembly view on its left, right, top and bottom
 * (and front and back), by which its size across the view is measured.
 */
using LanmeNo.Geometry.Models;

namespace LanmeNo.Revit.FramingExtensions4D.Forms.SmartAssemblies.ViewCrop
{
    public class ElementBoundingPlanes : BoundingPlanesBase
    {
    }
}
