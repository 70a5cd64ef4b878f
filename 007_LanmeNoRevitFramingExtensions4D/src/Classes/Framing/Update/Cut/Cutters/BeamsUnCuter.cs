/*
 * Removes the cuts between one beam and a set of other beams, and regenerates the document only
 * when something was actually uncut.
 */
using System.Collections.Generic;
using LanmeNo.ElementUtils;
using Autodesk.Revit.DB;
using LanmeNo.ElementUtils.CutUtils;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Cut.Cutters
{
    public class BeamsUnCuter : ICutBeamsWithBeamEndCutter
    {
        public bool Cut<T>(T beam, IEnumerable<T> allVertical) where T : Element
        {
            // The boolean from UnCutBeamsWithEachOther doubles as the return value, so callers can
            // tell whether any join was removed.
            if (CutUtils.UnCutBeamsWithEachOther(beam, allVertical))
            {
                beam.Document.RegenerateDocument();
                return true;
            }
            return false;
        }
    }
}
