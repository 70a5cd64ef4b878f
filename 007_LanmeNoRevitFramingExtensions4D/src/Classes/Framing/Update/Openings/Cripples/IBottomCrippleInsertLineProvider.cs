/*
 * Gives the insert line of one bottom cripple: from a point under the opening's sill down to what
 * the cripple meets, moving the point to where the cripple starts.
 */
using Autodesk.Revit.DB;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.Cripples.Top;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.Cripples
{
    public interface IBottomCrippleInsertLineProvider
    {
        CrippleInsertLineData GetBottomCrippleInsertLine(ref XYZ startPointOnOpeningProfile);
    }
}
