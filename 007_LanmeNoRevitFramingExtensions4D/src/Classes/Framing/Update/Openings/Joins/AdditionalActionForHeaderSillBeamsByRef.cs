/*
 * A hook run on an opening's header or sill beams before their end joins are written: it may
 * reassign the beams joined at the start and end.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using LanmeNo.Revit.FramingExtensions4D.Classes.Mark;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.Joins
{
    public delegate void AdditionalActionForHeaderSillBeamsByRef(FrameOpening fOpening, List<FamilyInstance> beams, StudType studType,
        bool setStartData, bool setEndData, ref FamilyInstance joinsToBeamOnStart, ref FamilyInstance joinsToBeamOnEnd);
}
