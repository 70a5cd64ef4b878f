/*
 * Adapts the multi-host cutting service to the end-cutter interface, cutting the beams in
 * allVertical with the given beam. It passes on optional callbacks chosen by the caller. All three
 * delegates default to null.
 */
using System;
using LanmeNo.ElementUtils;
using Autodesk.Revit.DB;
using System.Collections.Generic;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Cut.Cutters
{
    public class CutBeamsWithBeam : ICutBeamsWithBeamEndCutter
    {
        private readonly Action<Element> _onBeamInBBoxCut;
        private readonly Predicate<Element> _allowBeamInBoxToCut;
        private Predicate<Element> _allowBeamToCut;

        public CutBeamsWithBeam(Action<Element> onBeamInBBoxCut = null, Predicate<Element> allowBeamInBoxToCut = null, Predicate<Element> allowBeamToCut = null)
        {
            _allowBeamToCut = allowBeamToCut;
            _allowBeamInBoxToCut = allowBeamInBoxToCut;
            _onBeamInBBoxCut = onBeamInBBoxCut;
        }

        public bool Cut<T>(T beam, IEnumerable<T> allVertical) where T : Element
        {

            // The bounding-box callback and filter and the per-beam filter are passed straight
            // through; the service's result is returned without regenerating the document.
            var cutSucceeds = MultiHostCutBeamsService.Cut(beam, allVertical, _onBeamInBBoxCut, _allowBeamInBoxToCut, _allowBeamToCut);
            return cutSucceeds;
        }
    }
}
