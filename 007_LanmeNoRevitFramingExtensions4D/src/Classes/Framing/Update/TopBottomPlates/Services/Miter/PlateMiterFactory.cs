/*
 * Picks the mitre applied to a frame's plate sequence after the end point to end point mitre.
 */
using Autodesk.Revit.DB;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.Mark;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.Services.Miter;
public static class PlateMiterFactory
{
    /// <summary>
    /// Every plate kind takes the perpendicular plates mitre; the document and plate type are
    /// part of the call but choose nothing yet.
    /// </summary>
    public static PerpendicularPlatesMiter Create(TotalFrame frame, Document doc, StudType plateType)
    {
        return new PerpendicularPlatesMiter(frame);
    }
}
