/*
 * Cuts bridging beams that may be split into several pieces, treating each custom-connection item
 * as a list of FamilyInstance pieces bound from _framingBeams. Depending on the
 * eachEndAsSeparateCut flag, each piece either gets separate start, end and middle cuts, or one
 * cut shared by both ends plus one for the middle. Each group uses its own cut type from the
 * item's CutSettings. With uncut enabled, every cut first goes through a
 * BeamsUnCuterWithCNCInverse, and pieces already inverted by a separate command are skipped. After
 * each attempt the CNC inverse commands are updated, then void elements cut every piece and the
 * document is regenerated if anything changed.
 */
using System;
using Autodesk.Revit.DB;
using System.Collections.Generic;
using System.Linq;
using LanmeNo.ElementUtils;
using LanmeNo.ElementUtils.CutUtils;
using LanmeNo.Geometry;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.CustomJoins;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Cut.Cutters;
using LanmeNo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using LanmeNo.Revit.FramingExtensions4D.Classes.Mark;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Cut
{
    public class CustomConnectionDoubleCutSettingsCutterWithSplitBeams : CustomConnectionCutter
    {
        private readonly List<FamilyInstance> _elementsCuttingNoggingsWithVoid;
        private readonly List<FramingBeam> _framingBeams;
        private readonly Document _doc;
        /// <summary>
        /// Not readonly because every cut with _useUnCut set replaces it with an uncutter bound to
        /// the end point being processed.
        /// </summary>
        private ICutBeamsWithBeamEndCutterCncInverse _unCutter;
        /// <summary>
        /// Built once per cutter, so every piece and end reports to the same instance through
        /// SetCncInverse.
        /// </summary>
        protected readonly FramingCutsCncInverseCommands _cncInverseCommands;
        /// <summary>
        /// Chooses CutEachEndAsSeparateCut over CutEndAsSameCut in Cut. In
        /// CutSingleBeamOfCustomJoin it also sends the undo-only case to _unCutter instead of the
        /// base _unCut.
        /// </summary>
        private readonly bool _eachEndAsSeparateCut;
        private readonly TotalFrame _frame;

        public CustomConnectionDoubleCutSettingsCutterWithSplitBeams(TotalFrame frame,
            Document doc, CustomConnectionBase customConnection,
            List<FramingBeam> framingBeams, 
            List<FamilyInstance> customConnectionBeams, IEnumerable<FamilyInstance> beamsToCut, 
            List<FamilyInstance> elementsCuttingNoggingsWithVoid = null, bool useUnCut = false,
            bool eachEndAsSeparateCut = false)
            : base(customConnection, customConnectionBeams, beamsToCut, useUnCut)
        {
            _frame = frame;
            _doc = doc;
            _framingBeams = framingBeams;
            _elementsCuttingNoggingsWithVoid = elementsCuttingNoggingsWithVoid;

            // The steel tool starts with a void-only callback, but CutSingleBeamOfCustomJoin
            // overwrites _cut before cutting.
            if (GLOBAL_STATE.IsSteelTool())
            {
                _cut = MultiHostCutBeamsService.CutOnlyWithVoid;
            }

            _eachEndAsSeparateCut = eachEndAsSeparateCut;
            
            _cncInverseCommands = new FramingCutsCncInverseCommands(frame, false);
            // The first uncutter covers both ends and is replaced on each call when _useUnCut is
            // set.
            _unCutter = new BeamsUnCuterWithCNCInverse(StudType.NoggingStud, frame, EndPointType.Both);
        }

        public override void Cut()
        {
            if (_eachEndAsSeparateCut)
            {
                CutEachEndAsSeparateCut();
                return;
            }
            
            CutEndAsSameCut();
        }

        private void CutEachEndAsSeparateCut()
        {
            try
            {
                // Each key is the list of pieces one item's beam was split into; the value holds
                // that item's CutSettings.
                var customJoinToBeamsDict = CustomJoinToBeamsBinder.BindBeamsToCustomJoinItemsWithSplit(_framingBeams, _customConnection, _doc);
                
                foreach (var kvp in customJoinToBeamsDict)
                {
                    try
                    {
                        var anythingCut = false;

                        foreach (var beamNoggingExtended in kvp.Key)
                        {
                            // Here 0 is passed for the start and 1 for the end, paired below with
                            // EndPointType.Start and End. Both lists are materialised so the middle
                            // set can exclude them and the same beams reach each cut.
                            var beamsToCutOnStart = GetBeamsToCutOnEnd(_beamsToCut, beamNoggingExtended, 0).ToList();
                            var beamsToCutOnEnd = GetBeamsToCutOnEnd(_beamsToCut, beamNoggingExtended, 1).ToList();

                            var middleAnythingCut = false;
                            // Beams touching neither end form the middle set; if this hook returns
                            // false, those beams are not cut in this mode.
                            if (AllowToCutWithMiddle())
                            {
                                var beamsToCutWithoutEnds =
                                    GetBeamsToCut(_beamsToCut, beamNoggingExtended)
                                        .Except(beamsToCutOnStart)
                                        .Except(beamsToCutOnEnd);
                            
                                middleAnythingCut = CutSingleBeamOfCustomJoin(beamNoggingExtended, kvp.Value.CutSettings.CutType,
                                    (_, _) => beamsToCutWithoutEnds, EndPointType.None);
                            }
                        
                            var startAnythingCut = CutSingleBeamOfCustomJoin(beamNoggingExtended, kvp.Value.CutSettings.CutStartType,
                                (_, _) => beamsToCutOnStart, EndPointType.Start);

                            var endAnythingCut = CutSingleBeamOfCustomJoin(beamNoggingExtended, kvp.Value.CutSettings.CutEndType,
                                (_, _) => beamsToCutOnEnd, EndPointType.End);

                            // Accumulates over the pieces, so one changed piece is enough to trigger
                            // regeneration.
                            anythingCut = anythingCut | middleAnythingCut | startAnythingCut | endAnythingCut;
                        }

                        // Void cutting covers every piece of the item, whether or not the cuts above
                        // changed it.
                        if (_elementsCuttingNoggingsWithVoid?.Any() == true)
                        {
                            foreach (var extendedBeam in kvp.Key)
                            {
                                foreach (var element in _elementsCuttingNoggingsWithVoid)
                                {
                                    var cut = CutUtils.CutWithVoid(extendedBeam, element);
                                    anythingCut |= cut;
                                }
                            }
                        }
                    
                        if (anythingCut)
                        {
                            DocumentRefreshUtils.RegenerateDocument(_doc);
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
        /// Lets subclasses skip the middle cut in separate-end mode while the start and end cuts
        /// still run.
        /// </summary>
        protected virtual bool AllowToCutWithMiddle()
        {
            return true;
        }
        private void CutEndAsSameCut()
        {
            try
            {
                var customJoinToBeamsDict = CustomJoinToBeamsBinder.BindBeamsToCustomJoinItemsWithSplit(_framingBeams, _customConnection, _doc);
                
                foreach (var kvp in customJoinToBeamsDict)
                {
                    try
                    {
                        var anythingCut = false;

                        // Equal settings cut each piece once against all beams from GetBeamsToCut.
                        // EndPointType.None then reaches the uncutter and the CNC inverse commands,
                        // even for beams at the ends.
                        if (kvp.Value.CutSettings.CutType == kvp.Value.CutSettings.CutEndsType)
                        {
                            anythingCut = CutSingleItemOfCustomJoin(kvp, kvp.Value.CutSettings.CutType,
                                GetBeamsToCut, EndPointType.None);
                        }
                        else
                        {
                            foreach (var beamNoggingExtended in kvp.Key)
                            {
                                // End beams get CutEndsType with EndPointType.Both, and the rest get
                                // CutType with None. Example: with CutType
                                // BridgingElementCutsOtherElements and CutEndsType
                                // OtherElementsCutsBridgingElement, a beam crossing mid-span is cut by
                                // the piece while the beams at its ends cut the piece.
                                var beamsToCutOnEnds = GetBeamsToCutOnEnds(_beamsToCut, beamNoggingExtended).ToList();
                                var beamsToCutWithoutEnds = 
                                    GetBeamsToCut(_beamsToCut, beamNoggingExtended)
                                        .Except(beamsToCutOnEnds);
                            
                                var configAnythingCut = CutSingleBeamOfCustomJoin(beamNoggingExtended, kvp.Value.CutSettings.CutType,
                                    (_, _) => beamsToCutWithoutEnds, EndPointType.None);
                                var endsAnythingCut = CutSingleBeamOfCustomJoin(beamNoggingExtended, kvp.Value.CutSettings.CutEndsType,
                                    (_, _) => beamsToCutOnEnds, EndPointType.Both);

                                anythingCut = anythingCut | configAnythingCut | endsAnythingCut;
                            }
                        }

                        if (_elementsCuttingNoggingsWithVoid?.Any() == true)
                        {
                            foreach (var extendedBeam in kvp.Key)
                            {
                                foreach (var element in _elementsCuttingNoggingsWithVoid)
                                {
                                    var cut = CutUtils.CutWithVoid(extendedBeam, element);
                                    anythingCut |= cut;
                                }
                            }
                        }
                    
                        if (anythingCut)
                        {
                            DocumentRefreshUtils.RegenerateDocument(_doc);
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
        /// Runs CutSingleBeamOfCustomJoin on every piece with the same settings and returns true if
        /// any piece changed.
        /// </summary>
        private bool CutSingleItemOfCustomJoin(KeyValuePair<List<FamilyInstance>, Joins.CustomFramingJoins.ViewModel.ItemInJoinVm> kvp,
            BridgingCutType cutType, 
            Func<IEnumerable<FamilyInstance>, FamilyInstance, IEnumerable<FamilyInstance>> beamsAroundProvider,
            EndPointType cutEndPoint)
        {
            var anythingCut = false;
            
            try
            {
                foreach (var beamNoggingExtended in kvp.Key)
                {
                    var cut = CutSingleBeamOfCustomJoin(beamNoggingExtended, cutType, beamsAroundProvider, cutEndPoint);
                    anythingCut |= cut;
                }
            }
            catch
            {
                
                
            }

            return anythingCut;
        }

        /// <summary>
        /// Handles one piece for one end point and returns whether the cut changed anything. Undo
        /// results in separate-end mode are not counted. After an exception the value so far is
        /// returned, and SetCncInverse may be skipped.
        /// </summary>
        private bool CutSingleBeamOfCustomJoin(FamilyInstance beam, 
            BridgingCutType cutType, 
            Func<IEnumerable<FamilyInstance>, FamilyInstance, IEnumerable<FamilyInstance>> beamsAroundProvider,
            EndPointType cutEndPoint)
        {
            var anythingCut = false;
            
            try
            {
                if (_useUnCut)
                {
                    // A fresh uncutter carries this end point, so the inversion check and the undo
                    // are made for it.
                    _unCutter = new BeamsUnCuterWithCNCInverse(StudType.NoggingStud, _frame, cutEndPoint);
                    
                    // A piece already inverted by a separate command for this end returns false
                    // before any cut and before SetCncInverse.
                    if (_unCutter.ElementIsInversedWithSeparateCommandDoNotAllowToCut(beam, cutEndPoint))
                    {
                        return false;
                    }
                }
                
                // Materialised once, so the uncutter and the cut get the same beams and the
                // provider runs only once.
                var beamsAround = beamsAroundProvider(_beamsToCut, beam).ToList();
                
                if (cutType == BridgingCutType.BridgingElementCutsOtherElements)
                {
                    _cut = MultiHostCutBeamsService.Cut;
                    // With uncut enabled, _unCutter runs on the same beams before the new cut is
                    // made.
                    if (_useUnCut)
                    {
                        _unCutter.Cut(beam, beamsAround);
                    }
                
                    anythingCut = _cut(beam, beamsAround);
                }
                else if (cutType == BridgingCutType.OtherElementsCutsBridgingElement)
                {
                    _cut = MultiHostCutBeamsService.CutBeam;
                    if (_useUnCut)
                    {
                        _unCutter.Cut(beam, beamsAround);
                    }
                    anythingCut = _cut(beam, beamsAround);
                }
                else if (_useUnCut)
                {
                    // Other cut types only undo. In separate-end mode this goes through _unCutter
                    // for this end; otherwise the base _unCut runs against all _beamsToCut, and
                    // its result is the only one returned here.
                    if (_eachEndAsSeparateCut)
                    {
                        _unCutter.Cut(beam, beamsAround);
                    }
                    else
                    {
                        anythingCut = _unCut(beam, _beamsToCut);   
                    }
                }
                
                // Runs for every cut type, including undo-only ones, so the CNC inverse commands
                // are told about each end point processed.
                SetCncInverse(beam, cutType, cutEndPoint);
            }
            catch
            {
                
                
            }
            
            return anythingCut;
        }

        /// <summary>
        /// Virtual, so subclasses can change how a cut result reaches the CNC inverse commands.
        /// </summary>
        protected virtual void SetCncInverse(FamilyInstance beam, BridgingCutType cutType,
            EndPointType cutEndPoint)
        {
            _cncInverseCommands.OnNoggingEndsCut(beam, cutType, cutEndPoint);
        }

        /// <summary>
        /// Filters beams that should be cut at the ends.
        /// </summary>
        /// <param name="beamsToCut">All beams selected for cutting.</param>
        /// <param name="cuttingElement">Element that cuts others.</param>
        /// <returns>Beams to cut at the ends by element '<paramref name="cuttingElement"/>'.</returns>
        protected virtual IEnumerable<FamilyInstance> GetBeamsToCutOnEnds(IEnumerable<FamilyInstance> beamsToCut,
            FamilyInstance cuttingElement)
        {
            // First narrows by bounding box and drops beams colinear with the cutting piece. It
            // then keeps the beams meeting its ends, using the piece's GetB and GetH.
            var fil = new BoundingBoxIntersectsFilter(cuttingElement.GetOutline());
            var filteredBeamsToCut = beamsToCut!.Where(fil.PassesFilter);
            filteredBeamsToCut = TotalFrameCutUtils.FilterOutColinearBeams(filteredBeamsToCut, cuttingElement);
            
            return CustomConnectionCutWithEndsCutter.GetBeamsIntersectingBeamsEnds(cuttingElement.Document, cuttingElement, 
                filteredBeamsToCut, 
                cuttingElement.GetB(), cuttingElement.GetH());
        }
        
        /// <summary>
        /// Filters beams that should be cut at the ends.
        /// </summary>
        /// <param name="beamsToCut">All beams selected for cutting.</param>
        /// <param name="cuttingElement">Element that cuts others.</param>
        /// <param name="endPoint">Chosen endpoint.</param>
        /// <returns>Beams to cut at the ends by element '<paramref name="cuttingElement"/>'.</returns>
        public static IEnumerable<FamilyInstance> GetBeamsToCutOnEnd(IEnumerable<FamilyInstance> beamsToCut,
            FamilyInstance cuttingElement, int endPoint)
        {
            // Same selection as GetBeamsToCutOnEnds, but for the single end chosen by endPoint.
            var fil = new BoundingBoxIntersectsFilter(cuttingElement.GetOutline());
            var filteredBeamsToCut = beamsToCut!.Where(fil.PassesFilter);
            filteredBeamsToCut = TotalFrameCutUtils.FilterOutColinearBeams(filteredBeamsToCut, cuttingElement);
            
            return CustomConnectionCutWithEndsCutter.GetBeamsIntersectingBeamsOnEnd(cuttingElement.Document, cuttingElement, 
                filteredBeamsToCut, 
                cuttingElement.GetB(), cuttingElement.GetH(), endPoint);
        }
    }
}
