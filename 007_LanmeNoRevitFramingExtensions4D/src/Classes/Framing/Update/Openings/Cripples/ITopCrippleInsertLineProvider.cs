/*
 * Gives the insert line of one top cripple: from a point on the opening's top profile up to what
 * the cripple meets, moving the point to where the cripple starts.
 */
using Autodesk.Revit.DB;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.Cripples.Top;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.Cripples
{
    public interface ITopCrippleInsertLineProvider
    {
        CrippleInsertLineData GetTopCrippleInsertLineData(ref XYZ startPointOnOpeningProfile);
    }
}
