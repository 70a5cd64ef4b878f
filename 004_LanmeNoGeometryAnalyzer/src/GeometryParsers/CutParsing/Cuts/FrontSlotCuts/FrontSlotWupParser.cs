/*
 * Turns one slot cut into a single EndSlotCut, using the bounding geometry that the injected
 * ISlotCutBoundingProvider builds for the beam and cut. Provide is called first, and every value
 * set on the cut is read from its result. Depth, width and length come from the slot box's center
 * line, side planes and lines to the end side. Angle, bevel and rotation are measured with
 * AngleUtils.GetAngleOnPlane, and the angle and rotation are folded back into [0, π]. A null
 * provider result or any exception gives an empty list; exceptions are written to the trace.
 */
using LanmeNo.ElementExtentions;
using LanmeNo.GeometryAnalyzer.Enums;
using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;
using LanmeNo.GeometryAnalyzer.GeometryParsers.Cuts;
using LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes;
using LanmeNo.GeometryAnalyzer.Models;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Architecture;
using System;
using System.Collections.Generic;
using System.Linq;
using LanmeNo.Geometry.Extensions;
using LanmeNo.Geometry;
using LanmeNo.Utilities;

namespace LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.Cuts.FrontSlotCuts
{
    public class FrontSlotWupParser : ICutParser
    {
        private DocumentContainer _docH;
        private ISlotCutBoundingProvider _slotCutBoundingProvider;
        public FrontSlotWupParser(DocumentContainer docH, ISlotCutBoundingProvider slotCutBoundingProvider)
        {
            _docH = docH;
            _slotCutBoundingProvider = slotCutBoundingProvider;
        }

        #region ICutParser
        /// <summary>
        /// Returns a list holding one EndSlotCut on success, and an empty list otherwise.
        /// </summary>
        public List<ICut> Calculate(IParsedElement beamM, CutInfo cut)
        {
            try
            {
                var slotCutBondingInfo = _slotCutBoundingProvider.Provide(new SlotBoundingProviderArgs
                {
                    BeamM = beamM,
                    Cut = cut,
                });

                // Null means the provider's checks on cut position, face grouping or plane lookup
                // did not all pass.
                if (slotCutBondingInfo != null)
                {
                    var slotCut = new EndSlotCut(cut);
                    slotCut.Type = CutType.EndSlotCutout;
                    // The center line runs from the center-face profile's mean point to the
                    // profile that has been shifted toward the end plane, so its length is that
                    // shift.
                    slotCut.CutDepth = slotCutBondingInfo.CenterLine.ApproximateLength;
                    // The width is the distance between the slot box's left and right planes,
                    // which pass through matching profile corners.
                    slotCut.CutWidth = slotCutBondingInfo.LeftPlane.GetDistanceBetweenPlanes(slotCutBondingInfo.RightPlane);
                    // The shortest of the lines to the end side is taken as the slot length.
                    slotCut.CutLenght = slotCutBondingInfo.FacesPlanesInterectiosnInfo.LinesToEndSide
                        .OrderBy(x => x.ApproximateLength).FirstOrDefault().ApproximateLength;

                    //CalculateAngle
                    var p1 = slotCutBondingInfo.FacesPlanesInterectiosnInfo.Cplsp.GetMiddlePoint(slotCutBondingInfo.FacesPlanesInterectiosnInfo.Cplep);
                    // p1 is the midpoint of the center-face edge on the cut-position plane, and p2
                    // is the midpoint of the edge on the opposite plane.
                    var p2 = slotCutBondingInfo.FacesPlanesInterectiosnInfo.Ocplsp.GetMiddlePoint(slotCutBondingInfo.FacesPlanesInterectiosnInfo.Ocplep);
                    // By default the width curve is the edge on the opposite plane; a later step
                    // may replace it with the edge on the cut-position plane.
                    slotCut.WidthCurve = LineUtils.NewLineBound(slotCutBondingInfo.FacesPlanesInterectiosnInfo.Ocplsp, slotCutBondingInfo.FacesPlanesInterectiosnInfo.Ocplep);
                    // The insertion point is the left-face corner of whichever edge lies nearer
                    // the end plane. For example, if p1 is 20 from ESP and p2 is 35, Cplsp is
                    // used.
                    slotCut.InsertionPoint = p1.DistanceTo(slotCutBondingInfo.SlotBoundigMainInfo.ESP) < p2.DistanceTo(slotCutBondingInfo.SlotBoundigMainInfo.ESP) ?
                        slotCutBondingInfo.FacesPlanesInterectiosnInfo.Cplsp : slotCutBondingInfo.FacesPlanesInterectiosnInfo.Ocplsp;


                    //angle
                    var angle = LanmeNo.Geometry.AngleUtils.GetAngleOnPlane(slotCutBondingInfo.FacesPlanesInterectiosnInfo.OcplepOnEnd.GetVector(slotCutBondingInfo.FacesPlanesInterectiosnInfo.CplepOnEnd),
                        slotCutBondingInfo.SlotBoundigMainInfo.CPP.Normal, slotCutBondingInfo.EndPlane.Normal, false, false, false);
                    // Angles above π have π subtracted once. For example, 4.0 rad becomes about
                    // 0.858 rad.
                    slotCut.Angle = angle;
                    if (slotCut.Angle > LanmeNo.Geometry.Constants.Pi)
                    {
                        slotCut.Angle -= Constants.Pi;
                    }
                    var angleInDegrees = slotCut.Angle * 180 / Constants.Pi;
                    //bevel
                    if (slotCutBondingInfo.SlotBoundigMainInfo.EndCutPosition == CutPosition.Left)
                    {
                        // For a left end, the operand order depends on whether the angle is at
                        // most π/2; a right end always puts the LSP normal first.
                        if (DoubleUtilities.IsLessOrEqual(slotCut.Angle, Constants.PiOverTwo))
                        {
                            slotCut.Bevel = LanmeNo.Geometry.AngleUtils.GetAngleOnPlane(slotCutBondingInfo.FacesPlanesInterectiosnInfo.LfcplToEnd.Direction,
                                       slotCutBondingInfo.SlotBoundigMainInfo.LSP.Normal,
                                       slotCutBondingInfo.SlotBoundigMainInfo.CPP.Normal, false, false, false);
                        }
                        else
                        {
                            slotCut.Bevel = LanmeNo.Geometry.AngleUtils.GetAngleOnPlane(slotCutBondingInfo.SlotBoundigMainInfo.RSP.Normal,
                                       slotCutBondingInfo.FacesPlanesInterectiosnInfo.LfcplToEnd.Direction,
                                       slotCutBondingInfo.SlotBoundigMainInfo.CPP.Normal, false, false, false);
                        }
                    }
                    else
                    {
                        slotCut.Bevel = LanmeNo.Geometry.AngleUtils.GetAngleOnPlane(slotCutBondingInfo.SlotBoundigMainInfo.LSP.Normal,
                                       slotCutBondingInfo.FacesPlanesInterectiosnInfo.LfcplToEnd.Direction,
                                       slotCutBondingInfo.SlotBoundigMainInfo.CPP.Normal, false, false, false);
                    }
                    var bevelInDegrees = slotCut.Bevel * 180 / Constants.Pi;
                    //rotation
                    if (slotCutBondingInfo.SlotBoundigMainInfo.EndCutPosition == CutPosition.Left)
                    {
                        // Rotation compares the cut direction toward the end with the ESP normal,
                        // using the RSP normal as the third argument, and the first two arguments
                        // swap with the end side.
                        slotCut.Rotation = LanmeNo.Geometry.AngleUtils.GetAngleOnPlane(slotCutBondingInfo.CutDirToEndSidePlane,
                                    slotCutBondingInfo.SlotBoundigMainInfo.ESP.Normal,
                                    slotCutBondingInfo.SlotBoundigMainInfo.RSP.Normal, false, false, false);
                    }
                    else
                    {
                        slotCut.Rotation = LanmeNo.Geometry.AngleUtils.GetAngleOnPlane(slotCutBondingInfo.SlotBoundigMainInfo.ESP.Normal,
                                   slotCutBondingInfo.CutDirToEndSidePlane,
                                   slotCutBondingInfo.SlotBoundigMainInfo.RSP.Normal, false, false, false);
                    }

                    if (slotCut.Rotation > Constants.Pi)
                    {
                        slotCut.Rotation -= Constants.Pi;
                    }
                    var rotationInDegrees = slotCut.Rotation * 180 / Constants.Pi;
                    // When both angle and rotation are non-zero, rotation is dropped. If the
                    // cut-position-side edge is the farther one from ESP, it becomes the width
                    // curve, projected onto CPP.
                    if (!DoubleUtilities.IsDoublesEqual(slotCut.Angle, 0) && !DoubleUtilities.IsDoublesEqual(slotCut.Rotation, 0))
                    {
                        slotCut.Rotation = 0;
                        if (p1.DistanceTo(slotCutBondingInfo.SlotBoundigMainInfo.ESP) > p2.DistanceTo(slotCutBondingInfo.SlotBoundigMainInfo.ESP))
                        {
                            var line = LineUtils.NewLineBound(slotCutBondingInfo.FacesPlanesInterectiosnInfo.Cplsp, slotCutBondingInfo.FacesPlanesInterectiosnInfo.Cplep);
                            line = slotCutBondingInfo.SlotBoundigMainInfo.CPP.Project(line);
                            slotCut.WidthCurve = line;
                        }
                    }

                    slotCut.CutPositionPlane = slotCutBondingInfo.SlotBoundigMainInfo.CPP;
                    slotCut.LeftSidePlane = slotCutBondingInfo.SlotBoundigMainInfo.LSP;
                    slotCut.RightSidePlane = slotCutBondingInfo.SlotBoundigMainInfo.RSP;
                    // Keeps the whole bounding result on the cut, so its planes and lines stay
                    // reachable from the cut.
                    slotCut.SlotBoundig = slotCutBondingInfo;
                    slotCut.EndCutPosition = slotCutBondingInfo.SlotBoundigMainInfo.EndCutPosition;
                    return new List<ICut> { slotCut };

                }
            }
            catch (Exception e)
            {
                // Exceptions from any step are traced, and execution falls through to the empty
                // list.
                System.Diagnostics.Trace.TraceError(e.ToString());
            }
            return new List<ICut>();
        }
        #endregion
    }
}
