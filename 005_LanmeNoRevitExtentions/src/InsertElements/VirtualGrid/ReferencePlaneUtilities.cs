/*
 * Creates a Revit reference plane through two points, with the Z axis as its cut direction.
 */
using System;
using Autodesk.Revit.DB;
using LanmeNo.ElementUtils;
using LanmeNo.Geometry;

namespace LanmeNo.Revit.Extentions.InsertElements.VirtualGrid;

public static class ReferencePlaneUtilities
{
    /// <summary>
    /// Exceptions from Revit are rethrown, for example when no transaction is open. Null is
    /// returned only if creation yields no plane.
    /// </summary>
    public static ReferencePlane CreateReferencePlane(Document doc, XYZ start, XYZ end)
    {
        try
        {
            ReferencePlane referencePlane = doc.Create.NewReferencePlane(start,
                                                                        end,
                                                                        XYZ.BasisZ,
                                                                        null);
            if (referencePlane != null)
            {
                return referencePlane;
            }
        }
        catch (Exception)
        {
            throw;
        }

        return null;
    }
}
