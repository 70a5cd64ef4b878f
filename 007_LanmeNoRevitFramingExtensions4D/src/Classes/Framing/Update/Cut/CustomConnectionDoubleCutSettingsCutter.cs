/*
 * Cuts the beam of each custom-connection item against the beams around it, one item at a time,
 * using the item's CutSettings. When the middle and end settings match, all nearby beams are
 * handled in one pass. Otherwise the beams that touch the item's ends are split out, and each
 * group gets its own cut type. The cut callback is picked per call and stored in the base-class
 * _cut field. Optional void elements then cut the item beam, and the document is regenerated only
 * if something changed.
 */
using System;
using Autodesk.Revit.DB;
using System.Collections.Generic;
using System.Linq;
using LanmeNo.ElementUtils;
using LanmeNo.ElementUtils.CutUtils;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.CustomJoins;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using LanmeNo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using LanmeNo.Geometry;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Cut
{
    public class CustomConnectionDoubleCutSettingsCutter : CustomConnectionCutter
    {
        /// <summary>
        /// Optional elements whose voids cut every item beam after the regular cuts; a null or
        /// empty list skips that step.
        /// </summary>
        private readonly List<FamilyInstance> _elementsCuttingNoggingsWithVoid;

        public CustomConnectionDoubleCutSettingsCutter(CustomConnectionBase customConnection,
            List<FamilyInstance> customConnectionBeams,
            IEnumerable<FamilyInstance> beamsToCut,
            List<FamilyInstance> elementsCuttingNoggingsWithVoid = null, bool useUnCut = false) 
            : base(customConnection, customConnectionBeams, beamsToCut, useUnCut)
        {
            _elementsCuttingNoggingsWithVoid = elementsCuttingNoggingsWithVoid;

            // For the steel tool the first callback only cuts with voids, but
            // CutSingleItemOfCustomJoin replaces _cut before each use.
            if (GLOBAL_STATE.IsSteelTool())
            {
                _cut = MultiHostCutBeamsService.CutOnlyWithVoid;
            }
        }

        public override void Cut()
        {
            try
            {
                // Keys are indexes into _customConnectionBeams; values carry the item's
                // CutSettings.
                var customJoinToBeamsDict = CustomJoinToBeamsBinder
                    .BindBeamsToCustomJoinItems(_customConnectionBeams, _customConnection);
                
                foreach (var kvp in customJoinToBeamsDict)
                {
                    try
                    {
                        var anythingCut = false;

                        // Equal settings mean one pass over everything GetBeamsToCut returns. Example:
                        // CutType BridgingElementCutsOtherElements with CutEndsType
                        // OtherElementsCutsBridgingElement lets the item beam cut the middle beams
                        // while the end beams cut the item beam.
                        if (kvp.Value.CutSettings.CutType == kvp.Value.CutSettings.CutEndsType)
                        {
                            anythingCut = CutSingleItemOfCustomJoin(kvp, kvp.Value.CutSettings.CutType,
                                GetBeamsToCut);
                        }
                        else
                        {
                            // ToList fixes the end set once, so Except and the end cut see the same
                            // beams; the middle set stays lazy and is enumerated inside the cut
                            // callback.
                            var beamsToCutOnEnds = GetBeamsToCutOnEnds(_beamsToCut, _customConnectionBeams[kvp.Key]).ToList();
                            var beamsToCutWithoutEnds = 
                                GetBeamsToCut(_beamsToCut, _customConnectionBeams[kvp.Key])
                                    .Except(beamsToCutOnEnds);
                        
                            anythingCut = CutSingleItemOfCustomJoin(kvp, kvp.Value.CutSettings.CutType,
                                (x, y) => beamsToCutWithoutEnds);
                            // Using |= keeps a true from the middle cut when the end cut changes
                            // nothing.
                            anythingCut |= CutSingleItemOfCustomJoin(kvp, kvp.Value.CutSettings.CutEndsType,
                                (x, y) => beamsToCutOnEnds);
                        }

                        // The ?.Any() == true test treats a null list the same as an empty one.
                        if (_elementsCuttingNoggingsWithVoid?.Any() == true)
                        {
                            var extendedBeam = _customConnectionBeams[kvp.Key];
                        
                            foreach (var element in _elementsCuttingNoggingsWithVoid)
                            {
                                anythingCut |= CutUtils.CutWithVoid(extendedBeam, element);
                            }
                        }
                    
                        if (anythingCut)
                        {
                            // Regeneration happens once per item and only after a change, so the next
                            // item starts from a regenerated document.
                            DocumentRefreshUtils.RegenerateDocument(_customConnectionBeams[kvp.Key].Document);
                        }
                    }
                    catch
                    {
                        // ignored; the remaining items are still cut
                    }
                }
            }
            catch
            {
                // ignored
            }
        }

        /// <summary>
        /// Applies one cut type to the item beam against beamsAroundProvider(_beamsToCut, itemBeam)
        /// and returns whether anything was cut. For any other cut type, the base _unCut runs
        /// against all _beamsToCut only if _useUnCut is set, and the provider is ignored. Otherwise
        /// nothing happens and false is returned, which is also the result when an exception is
        /// swallowed.
        /// </summary>
        private bool CutSingleItemOfCustomJoin(KeyValuePair<int, Joins.CustomFramingJoins.ViewModel.ItemInJoinVm> kvp,
            BridgingCutType cutType, Func<IEnumerable<FamilyInstance>, FamilyInstance, IEnumerable<FamilyInstance>> beamsAroundProvider)
        {
            var anythingCut = false;
            
            try
            {
                if (cutType == BridgingCutType.BridgingElementCutsOtherElements)
                {
                    _cut = GetCutCallback();
                
                    anythingCut = _cut(_customConnectionBeams[kvp.Key], 
                        beamsAroundProvider(_beamsToCut, _customConnectionBeams[kvp.Key]));
                }
                else if (cutType == BridgingCutType.OtherElementsCutsBridgingElement)
                {
                    _cut = GetCutThisCallback();
                
                    anythingCut = _cut(_customConnectionBeams[kvp.Key], 
                        beamsAroundProvider(_beamsToCut, _customConnectionBeams[kvp.Key]));
                }
                else if (_useUnCut)
                {
                    anythingCut = _unCut(_customConnectionBeams[kvp.Key], _beamsToCut);
                }
            }
            catch
            {
                
                
            }

            return anythingCut;
        }

        /// <summary>
        /// GetCutCallback serves BridgingElementCutsOtherElements and this getter serves
        /// OtherElementsCutsBridgingElement; both switch to the void-only variant for the steel
        /// tool.
        /// </summary>
        private static Func<Element, IEnumerable<FamilyInstance>, bool> GetCutThisCallback()
        {
            if (GLOBAL_STATE.IsSteelTool())
            {
                return MultiHostCutBeamsService.CutBeamOnlyWithVoid;
            }
            
            return MultiHostCutBeamsService.CutBeam;
        }

        private static Func<Element, IEnumerable<FamilyInstance>, bool> GetCutCallback()
        {
            if (GLOBAL_STATE.IsSteelTool())
            {
                return MultiHostCutBeamsService.CutOnlyWithVoid;
            }
            
            return MultiHostCutBeamsService.Cut;
        }

        /// <summary>
        /// Filters beams that should be cut at the ends.
        /// </summary>
        /// <param name="beamsToCut">All beams selected for cutting.</param>
        /// <param name="cuttingElement">Element that cuts others.</param>
        /// <returns>Beams to cut at the ends by element '<paramref name="cuttingElement"/>'.</returns>
        private IEnumerable<FamilyInstance> GetBeamsToCutOnEnds(IEnumerable<FamilyInstance> beamsToCut,
            FamilyInstance cuttingElement)
        {
            // A bounding-box test against the cutting element's outline narrows the candidates
            // before the end test, which also uses the element's GetB and GetH values.
            var fil = new BoundingBoxIntersectsFilter(cuttingElement.GetOutline());
            var filteredBeamsToCut = beamsToCut!.Where(fil.PassesFilter);
            
            return CustomConnectionCutWithEndsCutter.GetBeamsIntersectingBeamsEnds(cuttingElement.Document, cuttingElement, 
                filteredBeamsToCut, 
                cuttingElement.GetB(), cuttingElement.GetH());
        }
    }
}
