/*
 * Cuts framing beams with the beams of a custom connection. Cut binds each connection beam to its
 * join item. If the item cuts other elements, the beam cuts the candidates that GetBeamsToCut
 * selects; otherwise, when uncut is enabled, it is uncut from all beams to cut. The document is
 * regenerated after each change. Subclasses either replace the _cut delegate or override
 * GetBeamsToCut: the without-ends variant keeps bounding-box hits but removes those near the
 * cutting beam's ends. The factory always builds the double-cut settings cutter.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using LanmeNo.ElementUtils;
using LanmeNo.ElementUtils.CutUtils;
using LanmeNo.Geometry;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.CustomJoins;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using LanmeNo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins;
using LanmeNo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Cut
{

    public class CustomConnectionCutter : ICustomConnectionCutter
    {
        protected readonly CustomConnectionBase _customConnection;

        protected readonly List<FamilyInstance> _customConnectionBeams;

        protected readonly IEnumerable<FamilyInstance> _beamsToCut;

        /// <summary>
        /// Not readonly, so derived constructors can swap the cutting function.
        /// </summary>
        protected Func<Element, IEnumerable<FamilyInstance>, bool> _cut;
        protected readonly Func<Element, IEnumerable<FamilyInstance>, bool> _unCut;
        /// <summary>
        /// When false, beams whose join item does not cut are left unchanged.
        /// </summary>
        protected readonly bool _useUnCut;

        public CustomConnectionCutter(CustomConnectionBase customConnection, List<FamilyInstance> customConnectionBeams, IEnumerable<FamilyInstance> beamsToCut, bool useUnCut = false)
        {
            _useUnCut = useUnCut;
            _customConnection = customConnection;
            _customConnectionBeams = customConnectionBeams;
            _beamsToCut = beamsToCut;
            _cut = (el, e) => MultiHostCutBeamsService.Cut(el, e);
            _unCut = (el, e) => CutUtils.UnCutBeamsWithEachOther(el, e);
        }

        public virtual void Cut()
        {
            try
            {
                // Keys of the resulting pairs are indexes into _customConnectionBeams.
                var pairsOfBeamsWithJoinItems = _customConnectionBeams.BindBeamsToCustomJoinItems(_customConnection);
                foreach (var pair in pairsOfBeamsWithJoinItems)
                {
                    var itemOfJoin = pair.Value;
                    bool changedSomething;
                    if (itemOfJoin.CutSettings.CutType == BridgingCutType.BridgingElementCutsOtherElements)
                    {
                        changedSomething = _cut(_customConnectionBeams[pair.Key], GetBeamsToCut(_beamsToCut, _customConnectionBeams[pair.Key]));
                    }
                    else if (_useUnCut)
                    {
                        // Uncutting uses every beam to cut without the bounding filter.
                        changedSomething = _unCut(_customConnectionBeams[pair.Key], _beamsToCut);
                    }
                    else
                    {
                        changedSomething = false;
                    }

                    if (changedSomething)
                    {
                        // Regenerates once per changed connection beam, so later beams in the loop
                        // see the updated geometry.
                        _customConnectionBeams[pair.Key].Document.RegenerateDocument();
                    }
                }
            }
            catch
            {
                // ignored
            }
        }

        protected virtual IEnumerable<FamilyInstance> GetBeamsToCut(IEnumerable<FamilyInstance> beamsToCut, FamilyInstance cuttingElement)
        {
            // Keeps beams that pass the bounding filter against the cutting element, then drops
            // the connection's own beams by Id so that a beam never cuts itself or its partners.
            return beamsToCut.Where(x => x.PassesBoundingFilter(cuttingElement)).Where(b => _customConnectionBeams.All(ccb => b.Id != ccb.Id));
        }
    }

    public class CustomConnectionCutterCutWithoutEndsCutter : CustomConnectionCutter
    {
        /// <summary>
        /// Used only to select beams near the ends, never to cut.
        /// </summary>
        private readonly CustomConnectionCutWithEndsCutter _endCutter;

        public CustomConnectionCutterCutWithoutEndsCutter(CustomConnectionBase customConnection, List<FamilyInstance> customConnectionBeams, IEnumerable<FamilyInstance> beamsToCut, bool useUnCut = false) : base(customConnection, customConnectionBeams, beamsToCut, useUnCut)
        {
            _endCutter = new CustomConnectionCutWithEndsCutter(customConnection, customConnectionBeams, beamsToCut, useUnCut);
        }

        protected override IEnumerable<FamilyInstance> GetBeamsToCut(IEnumerable<FamilyInstance> beamsToCut, FamilyInstance cuttingElement)
        {
            // Example: if the bounding filter yields A, B, C and the end cutter finds B near an
            // end, A and C are cut.
            var onPassingBoundingBox = base.GetBeamsToCut(beamsToCut, cuttingElement).ToList();
            var intersectingBeamEnd = _endCutter.GetBeamsToCutPublic(onPassingBoundingBox, cuttingElement);
            return onPassingBoundingBox.Except(intersectingBeamEnd);
        }
    }

    public static class CustomConnectionCutterDoubleCutSettingsFactory
    {
        public static ICustomConnectionCutter Create(CustomConnectionBase customConnection, List<FamilyInstance> customConnectionBeams, IEnumerable<FamilyInstance> beamsToCut, List<FamilyInstance> elementsCuttingNoggingsWithVoid = null, bool useUnCut = false)
        {


            // elementsCuttingNoggingsWithVoid is passed on as given, null by default.
            return new CustomConnectionDoubleCutSettingsCutter(customConnection, customConnectionBeams, beamsToCut, elementsCuttingNoggingsWithVoid, useUnCut);

        }
    }


}
