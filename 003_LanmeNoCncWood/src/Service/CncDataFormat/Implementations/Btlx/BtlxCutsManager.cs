/*
 * The BTLx processing engine: turns what the analysis found on a part (its parsed cuts, position
 * markings, hosted details, nailing, glue and trimming curves) into BTLx processing records
 * (src/BTLxXml). Lengths go out in millimetres and angles in degrees, both rounded to the host's
 * precision. Positions are read as PartProviderHelper reads outlines: X from the element's Left
 * plane (along its length), Y from its Bottom plane, Z from its Front plane.
 * Cut kinds without a BTLx mapping here give null, and the part is exported without them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using LanmeNo.CncWood.BuisnessLogic.CncDataFormat.Implementations.Btlx.DTOs;
using LanmeNo.CncWood.BuisnessLogic.Frame.CncFrameAnalysis.Implementations.NailingLines;
using LanmeNo.CncWood.Service.Frame.CncFrameAnalysis;
using LanmeNo.CncWood.Service.Frame.LayeredFrame.Parsed;
using LanmeNo.CncWood.Utils;
using LanmeNo.ElementExtentions;
using LanmeNo.ElementUtils.ExtensionMethods;
using LanmeNo.GeometryAnalyzer.Enums;
using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers;
using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;
using LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes;
using LanmeNo.GeometryAnalyzer.GeometryParsers.Cuts;
using LanmeNo.GeometryAnalyzer.GeometryParsers.PartParsers;
using LanmeNo.GeometryAnalyzer.Models;
using LanmeNo.GeometryAnalyzer.ValueObjects;
using LanmeNo.Revit.FramingExtensions4D.Classes.CNC.MarkingConfig;
using LanmeNo.Revit.FramingExtensions4D.Classes.Parts.PartAnalysis.PartAndFrame;
using LanmeNo.Revit.FramingExtensions4D.Classes.Profile;
using BTLxXml;
using PartType = BTLxXml.PartType;
using Plane = Autodesk.Revit.DB.Plane;

namespace LanmeNo.CncWood.Service.CncDataFormat.Implementations.Btlx
{
    public class BtlxCutsManager
    {
        private readonly DocumentContainer _docH;
        private readonly PartProviderHelper _partProcessingHelper;

        public BtlxCutsManager(DocumentContainer docH, PartProviderHelper partProcessingHelper)
        {
            _docH = docH;
            _partProcessingHelper = partProcessingHelper;
        }

        /// <summary>
        /// The BTLx processing for one parsed cut of a beam or sheet; null for a cut kind with no
        /// mapping or when the cut's data can't be read.
        /// </summary>
        public ProcessingBaseType CalculateCut(IParsedHost parsedHost, IParsedElement element, ICut cut)
        {
            try
            {
                int r = parsedHost.GetRoundingPrecision();
                ProcessingType processing = null;
                if (cut is DrillCut drill)
                {
                    processing = new DrillingType
                    {
                        StartX = drill.DistanceFromStart1.ConvertToMillimetersWithRounding(r),
                        StartY = drill.CrossMeas1.ConvertToMillimetersWithRounding(r),
                        Angle = drill.Angle.ConvertToDecimalDegreesWithRounding(r),
                        Inclination = drill.Bevel.ConvertToDecimalDegreesWithRounding(r),
                        DepthLimited = drill.Depth > 0 ? BooleanType.yes : BooleanType.no,
                        Depth = drill.Depth.ConvertToMillimetersWithRounding(r),
                        Diameter = drill.Diameter.ConvertToMillimetersWithRounding(r),
                    };
                }
                else if (cut is MachineOperation op)
                {
                    switch (op.Type)
                    {
                        case CutType.StartCut:
                        case CutType.EndCut:
                        case CutType.Cut:
                        case CutType.SlantwiseCut:
                            processing = new JackRafterCutType
                            {
                                Orientation = IsAtEnd(op, element) ? OrientationType.end : OrientationType.start,
                                StartX = (IsAtEnd(op, element) ? element.L_by_Solids - op.DistanceFromEnd1 : op.DistanceFromStart1).ConvertToMillimetersWithRounding(r),
                                StartY = op.CrossMeas1.ConvertToMillimetersWithRounding(r),
                                StartDepth = 0,
                                Angle = op.Angle.ConvertToDecimalDegreesWithRounding(r),
                                Inclination = op.Bevel.ConvertToDecimalDegreesWithRounding(r),
                            };
                            break;
                        case CutType.SeatCut:
                        case CutType.LapByDetail:
                            processing = new LapType
                            {
                                Orientation = IsAtEnd(op, element) ? OrientationType.end : OrientationType.start,
                                StartX = op.DistanceFromStart1.ConvertToMillimetersWithRounding(r),
                                StartY = op.CrossMeas1.ConvertToMillimetersWithRounding(r),
                                Angle = op.Angle.ConvertToDecimalDegreesWithRounding(r),
                                Inclination = op.Bevel.ConvertToDecimalDegreesWithRounding(r),
                                Length = op.CutLenght.ConvertToMillimetersWithRounding(r),
                                Width = op.CutWidth.ConvertToMillimetersWithRounding(r),
                                Depth = op.CutDepth.ConvertToMillimetersWithRounding(r),
                            };
                            break;
                    }
                }

                if (processing == null)
                {
                    return null;
                }

                processing.ReferencePlaneID = (uint)Math.Max(1, CutParsingHelperUtils.GetRederenceSide(cut.Position));
                processing.Name = cut.Type.ToString();
                processing.ProcessedCut = cut;
                return processing;
            }
            catch (Exception)
            {
            }

            return null;
        }

        /// <summary>
        /// The part's label: the mark name its marking rules give it, written at the middle of the
        /// reference side when the rules mark members.
        /// </summary>
        public List<ProcessingBaseType> CreateBeamLabelMarking(IParsedBeam parsedBeam, ComponentType memberRole, IParsedHost parsedHost, int rounding)
        {
            var result = new List<ProcessingBaseType>();
            try
            {
                var rules = GetBeamMarkingRules(parsedBeam, parsedHost, memberRole);
                if (rules?.CommonNamingRule?.MarkMembers == true)
                {
                    string text = rules.GenerateMarkLabelName(parsedBeam.E, parsedBeam.BeamCNCPartNameOrId(), _docH);
                    result.Add(CreateText(text,
                        (parsedBeam.L_by_Solids / 2.0).ConvertToMillimetersWithRounding(rounding),
                        (parsedBeam.W_by_Solids / 2.0).ConvertToMillimetersWithRounding(rounding), 1));
                }
            }
            catch (Exception)
            {
            }

            return result;
        }

        /// <summary>
        /// The label of a sheet or CLT panel at the middle of its face, when the given rules mark
        /// members.
        /// </summary>
        public List<TextType> CreateCltPanelLabelMarking(IParsedSheat parsedSheat, CNCMarkingRule rules, int rounding)
        {
            var result = new List<TextType>();
            try
            {
                if (rules?.CommonNamingRule?.MarkMembers == true)
                {
                    string text = rules.GenerateMarkLabelName(parsedSheat.E, parsedSheat.BeamCNCPartNameOrId(), _docH);
                    result.Add(CreateText(text,
                        (parsedSheat.L_by_Solids / 2.0).ConvertToMillimetersWithRounding(rounding),
                        (parsedSheat.W_by_Solids / 2.0).ConvertToMillimetersWithRounding(rounding), 1));
                }
            }
            catch (Exception)
            {
            }

            return result;
        }

        /// <summary>
        /// Position lines of the members resting on the beam (its marking infos), each with the
        /// member's position mark when the rules ask for one.
        /// </summary>
        public List<MarkingAndPositionLines> AddPositionMarkings(IParsedBeamWithCuts analyzedBeam, IParsedHost parsedHost, ComponentType memberRole, int rounding)
        {
            var result = new List<MarkingAndPositionLines>();
            var rules = GetBeamMarkingRules(analyzedBeam.ParsedBeam, parsedHost, memberRole);
            if (rules?.CommonNamingRule == null || !rules.CommonNamingRule.PrintMembersPositions)
            {
                return result;
            }

            foreach (var mi in analyzedBeam.ParsedBeam.BeamMarkings())
            {
                var points = mi.Loop?.SelectMany(c => new[] { c.GetEndPoint(0), c.GetEndPoint(1) }).ToList();
                var marking = CreatePositionLines(analyzedBeam.ParsedBeam, points, mi.Position, rounding);
                if (marking == null)
                {
                    continue;
                }

                marking.MarkingInfo = mi;
                TextType mark = null;
                if (rules.CommonNamingRule.MarkPositionMembers && mi.Beam?.E != null)
                {
                    mark = CreateText(rules.GeneratePositionMark(mi.Beam.E, mi.Beam.BeamCNCPartNameOrId(), _docH),
                        marking.StartX + marking.Width / 2.0, marking.StartY, marking.ReferencePlaneID);
                }

                result.Add(new MarkingAndPositionLines(marking, mark, mi));
            }

            return result;
        }

        /// <summary>Position lines and name marks of the details hosted on the beam.</summary>
        public List<MarkingAndPositionLines> AddDetailsPositionMarkings(IParsedBeamWithCuts analyzedBeam, IParsedHost parsedHost)
        {
            var result = new List<MarkingAndPositionLines>();
            int rounding = parsedHost.GetRoundingPrecision();
            foreach (var detail in analyzedBeam.HostedDetails ?? new List<IParsedBeamWithCuts>())
            {
                var bp = detail?.ParsedBeam?.BP;
                if (bp?.Left == null || bp.Right == null)
                {
                    continue;
                }

                var marking = CreatePositionLines(analyzedBeam.ParsedBeam, new List<XYZ> { bp.Left.Origin, bp.Right.Origin }, CutPosition.TopSide, rounding);
                if (marking == null)
                {
                    continue;
                }

                var mark = CreateText(detail.ParsedBeam.BeamCNCPartNameOrId(), marking.StartX + marking.Width / 2.0, marking.StartY, marking.ReferencePlaneID);
                result.Add(new MarkingAndPositionLines(marking, mark, null));
            }

            return result;
        }

        /// <summary>Where along the part a position marking starts; the order markings are written in.</summary>
        public double GetLenghtMeas(MarkingType marking) => marking?.StartX ?? 0;

        /// <summary>
        /// The saw contours of a siding layer's trimming: each side's curves and those of each
        /// opening, cut to the side's depth.
        /// </summary>
        public List<ProcessingBaseType> CreateSidingTrimmingContourLines(SidingTrimming sidingTrimming, BoundingPlanes boundingPlanes, int rounding)
        {
            var result = new List<ProcessingBaseType>();
            if (sidingTrimming == null)
            {
                return result;
            }

            foreach (var side in new[] { sidingTrimming.Bottom, sidingTrimming.Top, sidingTrimming.Left, sidingTrimming.Right })
            {
                if (side?.Curves?.Any() == true && side.Config?.Perform != false)
                {
                    result.Add(CreateSawContour(boundingPlanes, side.Curves, rounding, side.Depth.ConvertToMillimetersWithRounding(rounding),
                        side.Config?.TiltAngle ?? 0, "Siding trimming " + side.Config?.Type));
                }
            }

            foreach (var opening in sidingTrimming.Openings ?? new List<SidingTrimming>())
            {
                result.AddRange(CreateSidingTrimmingContourLines(opening, boundingPlanes, rounding));
            }

            return result;
        }

        /// <summary>The nailing lines of a layer, flat on its face (Z = 0).</summary>
        public List<ProcessingBaseType> CreateNailingContourLines(NailingLinesProviderResult nailing, List<NailingCurve> nailCurves, BoundingPlanes boundingPlanes, int rounding)
            => CreateNailContours(nailing, nailCurves, boundingPlanes, 0, rounding, true);

        /// <summary>The nailing lines of a layer in its own coordinates, on the given user reference plane.</summary>
        public List<ProcessingBaseType> CreateNailingContourLinesXYZ(NailingLinesProviderResult nailing, List<NailingCurve> nailCurves, BoundingPlanes boundingPlanes, uint referencePlaneId, int rounding)
            => CreateNailContours(nailing, nailCurves, boundingPlanes, referencePlaneId, rounding, false);

        /// <summary>
        /// The glue lines of a paneling layer. Glue sits on the face toward the core: the back face
        /// of an exterior layer, the front face of an interior one; each line is brought onto that
        /// face along the frame normal, as the straight line between its ends.
        /// </summary>
        public List<ProcessingBaseType> CreateGlueLinesXYZ(List<Curve> glueLines, BoundingPlanes boundingPlanes, int rounding, bool isExteriorFromCore, FrameVectors frameVectors)
        {
            var result = new List<ProcessingBaseType>();
            var face = isExteriorFromCore ? boundingPlanes.Back : boundingPlanes.Front;
            foreach (var curve in glueLines ?? new List<Curve>())
            {
                if (curve == null)
                {
                    continue;
                }

                XYZ start = OntoPlane(curve.GetEndPoint(0), face, frameVectors.Normal);
                XYZ end = OntoPlane(curve.GetEndPoint(1), face, frameVectors.Normal);
                if (start.IsAlmostEqualTo(end))
                {
                    continue;
                }

                var onFace = Line.CreateBound(start, end);
                result.Add(new GlueAreaType
                {
                    Name = "Glue line",
                    Contour = _partProcessingHelper.CreateSimpleContourType(boundingPlanes, new List<Curve> { onFace }, rounding),
                });
            }

            return result;
        }

        /// <summary>
        /// The raw board's own side joints: the outline edges on its left and right planes are sawn
        /// with the raw part's left and right joint profiles.
        /// </summary>
        public List<ProcessingBaseType> CreateRawPartDefaultCuts(ParsedRawSheathingBoard rawBoard, int rounding)
        {
            var result = new List<ProcessingBaseType>();
            var loop = rawBoard.ProfileContour?.ContourLoop;
            if (loop == null)
            {
                return result;
            }

            var leftCurves = loop.Where(c => IsOnPlane(c, rawBoard.BP.Left)).ToList();
            var rightCurves = loop.Where(c => IsOnPlane(c, rawBoard.BP.Right)).ToList();
            double depth = rawBoard.Thickness.ConvertToMillimetersWithRounding(rounding);
            if (leftCurves.Any())
            {
                result.Add(CreateSawContour(rawBoard.BP, leftCurves, rounding, depth, 0, rawBoard.LeftDesignation));
            }
            if (rightCurves.Any())
            {
                result.Add(CreateSawContour(rawBoard.BP, rightCurves, rounding, depth, 0, rawBoard.RightDesignation));
            }

            return result;
        }

        /// <summary>The saw cuts that free a nested sheet from its raw board, as deep as the part is wide.</summary>
        public List<ProcessingBaseType> CreateNestedSheathingSawCutOperations(IParsedHost parsedHost, ParsedLayerCLT layer, NestedParsedSheath sheath, int rounding, double width)
        {
            var result = new List<ProcessingBaseType>();
            foreach (var curves in sheath.SawCutCurves ?? new List<List<Curve>>())
            {
                if (curves?.Any() == true)
                {
                    result.Add(CreateSawContour(sheath.BP, curves, rounding, width, 0, "Saw cut " + layer.GetLayerName(false)));
                }
            }

            return result;
        }

        /// <summary>The tongue and groove joints on the nested sheet's left and right sides, named by their profile.</summary>
        public List<ProcessingBaseType> CreateNestedSheathingTongueGrooveOperations(NestedParsedSheath sheath, int rounding)
        {
            var result = new List<ProcessingBaseType>();
            if (sheath.LeftTongueGrooveCurves?.Any() == true)
            {
                result.Add(CreateSawContour(sheath.BP, sheath.LeftTongueGrooveCurves, rounding, 0, 0, sheath.LeftDesignation));
            }
            if (sheath.RightTongueGrooveCurves?.Any() == true)
            {
                result.Add(CreateSawContour(sheath.BP, sheath.RightTongueGrooveCurves, rounding, 0, 0, sheath.RightDesignation));
            }

            return result;
        }

        List<ProcessingBaseType> CreateNailContours(NailingLinesProviderResult nailing, List<NailingCurve> nailCurves, BoundingPlanes boundingPlanes, uint referencePlaneId, int rounding, bool onlyXY)
        {
            var result = new List<ProcessingBaseType>();
            foreach (var c in nailCurves ?? new List<NailingCurve>())
            {
                if (c?.C == null)
                {
                    continue;
                }

                var nail = new NailContourType
                {
                    Name = "Nailing",
                    ToolID = (uint)Math.Max(0, c.ToolIndex),
                    Spacing = nailing.GetSpacing(c).ConvertToMillimetersWithRounding(rounding),
                    Contour = _partProcessingHelper.CreateSimpleContourType(boundingPlanes, new List<Curve> { c.C }, rounding, onlyXY),
                };
                if (referencePlaneId > 0)
                {
                    nail.ReferencePlaneID = referencePlaneId;
                }
                result.Add(nail);
            }

            return result;
        }

        SawContourType CreateSawContour(BoundingPlanes bp, List<Curve> curves, int rounding, double depthMm, double inclination, string name)
        {
            var simple = _partProcessingHelper.CreateSimpleContourType(bp, curves, rounding, true);
            return new SawContourType
            {
                Name = name,
                Item = new SawContourTypeContour
                {
                    StartPoint = simple.StartPoint,
                    Items = simple.Items,
                    DepthBounded = depthMm > 0 ? BooleanType.yes : BooleanType.no,
                    Depth = depthMm,
                    Inclination = inclination,
                },
            };
        }

        /// <summary>
        /// Two position lines across the beam bounding the given points along its length, on the
        /// side the marking faces; null when the points give no extent.
        /// </summary>
        MarkingType CreatePositionLines(IParsedBeam beam, List<XYZ> points, CutPosition position, int rounding)
        {
            if (points == null || points.Count == 0 || beam?.BP == null)
            {
                return null;
            }

            var local = points.Select(p => _partProcessingHelper.RecalculatePointBySheat(beam.BP, p, rounding)).ToList();
            double startX = local.Min(p => p.X);
            double endX = local.Max(p => p.X);
            return new MarkingType
            {
                Name = "Position lines",
                ReferencePlaneID = (uint)Math.Max(1, CutParsingHelperUtils.GetRederenceSide(position)),
                StartX = startX,
                StartY = 0,
                Angle = 90,
                LengthLimited = BooleanType.no,
                Width = endX - startX,
            };
        }

        static TextType CreateText(string text, double startX, double startY, uint referencePlaneId)
        {
            return new TextType
            {
                Name = "Text",
                ReferencePlaneID = referencePlaneId,
                StartX = startX,
                StartY = startY,
                Text = new List<string> { text ?? string.Empty },
            };
        }

        /// <summary>The marking rules of the beam's kind, chosen as the part provider chooses them (plates also by their role).</summary>
        static CNCMarkingRule GetBeamMarkingRules(IParsedBeam beam, IParsedHost parsedHost, ComponentType memberRole)
        {
            var config = parsedHost.Frame.FrameAnalyzerConfig?.MarkingConfig;
            if (config == null)
            {
                return null;
            }
            if (memberRole == ComponentType.BottomPlate || memberRole == ComponentType.TopPlate
                || TotalFrameHelperUtils.IsPlateByContains(beam?.E) || beam != null && beam.E.IsLog())
            {
                return config.PlatesMarkingRules;
            }

            return TotalFrameHelperUtils.IsDetail(beam?.E) ? config.WoodenDetailsMarkingRules : config.StudsMarkingRules;
        }

        static bool IsAtEnd(ICut cut, IParsedElement element) =>
            cut.Type == CutType.EndCut || cut.Position == CutPosition.End
            || cut.Type != CutType.StartCut && cut.DistanceFromStart1 > element.L_by_Solids / 2.0;

        static bool IsOnPlane(Curve c, Plane plane) =>
            plane != null && Math.Abs(Distance(c.GetEndPoint(0), plane)) < 0.001 && Math.Abs(Distance(c.GetEndPoint(1), plane)) < 0.001;

        static double Distance(XYZ p, Plane plane) => (p - plane.Origin).DotProduct(plane.Normal);

        static XYZ OntoPlane(XYZ p, Plane plane, XYZ direction)
        {
            double along = direction.DotProduct(plane.Normal);
            return Math.Abs(along) < 1e-9 ? p : p - direction * (Distance(p, plane) / along);
        }
    }
}
