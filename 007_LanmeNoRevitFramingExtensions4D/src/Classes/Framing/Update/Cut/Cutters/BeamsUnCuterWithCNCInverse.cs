/*
 * Removes cuts between beams and, for the steel tool with separate end cuts, records in the CNC
 * inverse commands that the uncut ends now carry no bridging cut. The constructor picks which
 * callbacks to wire up from the plate type and the cut end. Cut then passes all four callbacks,
 * some possibly null, to the shared uncut routine.
 */
using System;
using System.Collections.Generic;
using LanmeNo.ElementUtils;
using Autodesk.Revit.DB;
using LanmeNo.ElementUtils.CutUtils;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.Mark;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Cut.Cutters
{
    public class BeamsUnCuterWithCNCInverse : ICutBeamsWithBeamEndCutterCncInverse
    {
        /// <summary>
        /// Callback and filter for beams found in the bounding box; set only for top and bottom
        /// plates.
        /// </summary>
        private readonly Action<Element> _onBeamInBBoxUnCut;
        private readonly Predicate<Element> _allowBeamInBBoxToCut;
        private readonly FramingCutsCncInverseCommands _cncInverser;
        /// <summary>
        /// Per-beam callback and filter; set only for non-plate types whose cut end is Start or
        /// End.
        /// </summary>
        private Action<Element> _onBeamUnCut;
        private Predicate<Element> _allowBeamToCut;
        /// <summary>
        /// Outside the steel tool, or when separate end cuts are off, every callback stays null and
        /// no inverser is created, so Cut behaves like a plain uncut.
        /// </summary>
        public BeamsUnCuterWithCNCInverse(StudType plateType, TotalFrame frame, EndPointType cutEndPoint)
        {
            if (GLOBAL_STATE.IsSteelTool() && GLOBAL_SETTINGS.AllowSeparateCutsOnEnd)
            {
                _cncInverser = new FramingCutsCncInverseCommands(frame, false);
                if (plateType.IsTopOrBottomPlate())
                {
                    // For plates the given end is ignored and replaced: a bottom plate gives
                    // Start, while a top plate, or any other plate type, gives End.
                    cutEndPoint = GetCutEndPoint(plateType);
                    _onBeamInBBoxUnCut = (studCut) =>
                    {
                        _cncInverser.OnStudEndsCut(studCut, BridgingCutType.None, cutEndPoint);
                    };
                    _allowBeamInBBoxToCut = (studInCut) =>
                    {
                        // A stud whose end was inverted through a separate command is filtered
                        // out, so its cut is left alone.
                        return !_cncInverser.ElementIsInversedWithSeparateCommandDoNotAllowToCut(studInCut, cutEndPoint);
                    };
                }
                else
                {
                    // Other end values leave both per-beam delegates null, so no CNC record is
                    // written for them.
                    if (cutEndPoint == EndPointType.Start || cutEndPoint == EndPointType.End)
                    {
                        _onBeamUnCut = (noggingEndInCut) =>
                        {
                            _cncInverser.OnNoggingEndsCut(noggingEndInCut, BridgingCutType.None, cutEndPoint);
                        };
                        _allowBeamToCut = (noggingEndInCut) =>
                        {
                            return !_cncInverser.ElementIsInversedWithSeparateCommandDoNotAllowToCut(noggingEndInCut, cutEndPoint);
                        };
                    }
                }
            }
        }

        /// <summary>
        /// Maps a bottom plate to Start and every other type to End.
        /// </summary>
        public static EndPointType GetCutEndPoint(StudType plateType)
        {
            return plateType != StudType.BottomPlate ? EndPointType.End : EndPointType.Start;
        }

        public bool Cut<T>(T beam, IEnumerable<T> allVertical) where T : Element
        {
            // Regeneration happens only when at least one cut was removed.
            var result = CutUtils.UnCutBeamsWithEachOther(beam, allVertical, _onBeamInBBoxUnCut, _allowBeamInBBoxToCut, _onBeamUnCut, _allowBeamToCut);
            if (result)
            {
                beam.Document.RegenerateDocument();
                return true;
            }
            return false;
        }

        /// <summary>
        /// When no inverser was created this call throws, the exception is swallowed, and the
        /// method returns false.
        /// </summary>
        public bool ElementIsInversedWithSeparateCommandDoNotAllowToCut(FamilyInstance beam, EndPointType cutEndPoint)
        {
            try
            {
                return _cncInverser.ElementIsInversedWithSeparateCommandDoNotAllowToCut(beam, cutEndPoint);
            }
            catch { }

            return false;
        }
    }
}
