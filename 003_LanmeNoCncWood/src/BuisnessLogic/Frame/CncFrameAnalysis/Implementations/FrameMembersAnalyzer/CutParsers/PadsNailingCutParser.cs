/*
 * Plans one nailing line along a top or bottom plate (pad) of a layer. It finds the plate's outer
 * face, which is the upward face of a top pad or the downward face of a bottom pad, and projects
 * the plate's center line onto it. The line is then oriented and offset by the configured settings
 * and returned as a single NailingLineCut. Members that are neither top nor bottom pads, and any
 * exception along the way, yield an empty list.
 */
using System;
using System.Collections.Generic;
using LanmeNo.CncWood.ExporterConfiguration;
using LanmeNo.CncWood.Service.Frame.LayeredFrame;
using LanmeNo.CncWood.Service.Frame.LayeredFrame.Parsed;
using LanmeNo.Geometry;
using LanmeNo.Geometry.Extensions;
using LanmeNo.GeometryAnalyzer.Enums;
using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;
using LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes;
using LanmeNo.GeometryAnalyzer.ValueObjects;
using LanmeNo.Revit.FramingExtensions4D.Classes.CNC.ExportConfig;
using LanmeNo.Utilities;
using Autodesk.Revit.DB;

namespace LanmeNo.CncWood.BuisnessLogic.Frame.CncFrameAnalysis.Implementations.FrameMembersAnalyzer.CutParsers
{
    public class PadsNailingCutParser
    {
        private FrameAnalyzerConfiguration _frameAnalyzerConfiguration;

        private PadsNailingConfiguration _padsNailingConfig;

        public PadsNailingCutParser(FrameAnalyzerConfiguration frameAnalyzerConfiguration)
        {
            _frameAnalyzerConfiguration = frameAnalyzerConfiguration;
            // The settings come from a null-conditional chain and may be null. The offsets are
            // only read inside the try in Calculate, so a missing config ends in the catch with no
            // cuts.
            _padsNailingConfig = _frameAnalyzerConfiguration?.AdvancedConfig?.MainFrameConfig?.PadsNailingSettings;
        }

        public List<ICut> Calculate(IParsedBeamWithCuts pad, List<IParsedBeamWithCuts> parsedMembers, IParsedHost parsedFrame, FrameLayerM layer)
        {
            List<ICut> ret = new List<ICut>();
            try
            {
                XYZ padNormal = null;
                if (layer.MemberIsTopPad(pad.ParsedBeam.E))
                {
                    padNormal = parsedFrame.FrameVectors.BottomToTop;
                }
                else if (layer.MemberIsBottomPad(pad.ParsedBeam.E))
                {
                    padNormal = parsedFrame.FrameVectors.BottomToTop.Negate();
                }
                if (padNormal != null)
                {
                    CutPosition cutPositionBPlane = default(CutPosition);
                    // FindPlaneByNormal returns the matching bounding plane and writes which side
                    // it is into cutPositionBPlane. A zero position counts as not found, even when
                    // a plane comes back.
                    Plane cutPositionPlane = pad.ParsedBeam.BP.FindPlaneByNormal(padNormal, ref cutPositionBPlane);
                    if (cutPositionPlane != null && cutPositionBPlane != 0)
                    {
                        Curve padCurve = pad.ParsedBeam.BP.CenterL.CurveProjectionOnPlane(cutPositionPlane);
                        if (padCurve != null)
                        {
                            // Orienting the curve makes StartP and EndP follow the frame's
                            // left-to-right direction.
                            padCurve = padCurve.MakeCurveGoDirection(parsedFrame.FrameVectors.LeftToRight);
                            if (padCurve != null)
                            {
                                // A zero side offset skips this step. The offset uses BottomToTop
                                // as its reference vector.
                                if (!_padsNailingConfig.SideOffset.IsDoublesEqual(0.0))
                                {
                                    padCurve = padCurve.CreateOffset(_padsNailingConfig.SideOffset, parsedFrame.FrameVectors.BottomToTop);
                                }
                                // The start and end offsets are negated before being passed. For
                                // example, StartOffset 0.1 and EndOffset 0.05 become -0.1 and
                                // -0.05.
                                padCurve = padCurve.LenthenCurve(0.0 - _padsNailingConfig.StartOffset, 0.0 - _padsNailingConfig.EndOffset);
                                NailingLineCut padNailingCut = new NailingLineCut();
                                padNailingCut.Type = CutType.PadsNailingLine;
                                padNailingCut.Position = cutPositionBPlane;
                                padNailingCut.CutPositionPlane = cutPositionPlane;
                                padNailingCut.NailingCurve = padCurve;
                                padNailingCut.StartP = padCurve.EndPoint(0);
                                padNailingCut.EndP = padCurve.EndPoint(1);
                                ret.Add(padNailingCut);
                            }
                        }
                    }
                }
            }
            catch
            {
            }
            // Any exception jumps here with ret still empty, because the cut is added only as the
            // last step.
            return ret;
        }
    }
}
