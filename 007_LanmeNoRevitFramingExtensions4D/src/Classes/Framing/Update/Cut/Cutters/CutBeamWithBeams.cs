/*
 * Cuts every beam in allVertical with one beam, applies an optional filter, and calls back for
 * each beam that was cut.
 */
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;
using System.Linq;
using LanmeNo.CollectionExtensions;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Cut.Cutters
{
    public class CutBeamWithBeams : ICutBeamsWithBeamEndCutter
    {
        private readonly Action<Element> _onBeamInBBoxCut;
        private readonly Predicate<Element> _allowBeamToCut;

        public CutBeamWithBeams(Action<Element> onBeamInBBoxCut = null, Predicate<Element> allowBeamToCut = null)
        {
            _allowBeamToCut = allowBeamToCut;
            _onBeamInBBoxCut = onBeamInBBoxCut;
        }

        public bool Cut<T>(T beam, IEnumerable<T> allVertical) where T : Element
        {
            // Each candidate is cut separately, and the callback fires only after that candidate's
            // cut succeeds.
            var allBeams = allVertical.Select(
                b =>
                {
                    var cutSucceeds = MultiHostCutBeamsService.Cut(b, beam.OfOneExt(), null, null, _allowBeamToCut);
                    if (cutSucceeds && _onBeamInBBoxCut != null)
                    {
                        _onBeamInBBoxCut(b);        
                    }
                    return cutSucceeds;
                }).ToList();

            // The list is materialised first, so all cuts and callbacks happen even after an early
            // success.
            return allBeams.Any(x => x);
        }
    }
}
