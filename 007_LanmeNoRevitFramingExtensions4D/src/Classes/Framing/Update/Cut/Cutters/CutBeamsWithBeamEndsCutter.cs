/*
 * Finds the beams that meet the ends of a given beam and cuts each of them with that beam,
 * reporting whether any cut succeeded.
 */
using Autodesk.Revit.DB;
using System.Collections.Generic;
using System.Linq;
using LanmeNo.CollectionExtensions;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Cut.Cutters
{
    public class CutBeamsWithBeamEndsCutter : ICutBeamsWithBeamEndCutter
    {
        public bool Cut<T>(T beam, IEnumerable<T> allVertical) where T : Element
        {
            // The search uses the cutting beam's own section width and height, and each hit is cut
            // with a one-element sequence holding the cutting beam.
            var allBeams = CustomConnectionCutWithEndsCutter.GetBeamsIntersectingBeamsEnds(beam.Document, beam, allVertical, FramingBeamUtils.GetB(beam), FramingBeamUtils.GetH(beam)).Select(
                                 b => MultiHostCutBeamsService.Cut(b, beam.OfOneExt())).ToList();

            // ToList above forces every cut to run before Any, which would otherwise stop at the
            // first success.
            return allBeams.Any(x => x);
        }
    }
}
