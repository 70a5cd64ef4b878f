using System;
using System.Collections.Generic;
using System.Linq;
using LanmeNo.CncWood.BuisnessLogic.CncDataFormat;
using LanmeNo.CncWood.BuisnessLogic.CncDataFormat.Implementations.Btlx.DTOs;
using LanmeNo.CncWood.Service.Frame.LayeredFrame.Parsed;
using LanmeNo.CncWood.Utils;
using LanmeNo.CollectionExtensions;
using LanmeNo.Common.ValueProviders.Interfaces;
using LanmeNo.ElementExtentions;
using LanmeNo.ElementUtils.ExtensionMethods;
using LanmeNo.GeometryAnalyzer.ValueObjects;
using LanmeNo.GeometryAnalyzer.Enums;
using LanmeNo.Utilities;
using BTLxXml;

namespace LanmeNo.CncWood.Service.CncDataFormat.Implementations.Btlx
{
    public class BeamAsPartProvider : LanmeNo.CncWood.BuisnessLogic.CncDataFormat.Interfaces.IBeamAsPartProvider<BTLxXml.PartType>
    {
        DocumentContainer _docH;
        BtlxCutsManager _btlxCutsManager;
        private readonly PartProviderHelper _partProcessingHelper;

        public BeamAsPartProvider(DocumentContainer docH, BtlxCutsManager btlxCutsManager, PartProviderHelper partProcessingHelper)
        {
            _docH = docH;
            _btlxCutsManager = btlxCutsManager;
            _partProcessingHelper = partProcessingHelper;
        }

        public PartType Provide(BuisnessLogic.CncDataFormat.Interfaces.BeamAsPartProviderArgs item)
        {
            return CreateBeamPart(item.Frame, item.Layer, item.Beam);
        }

        PartType CreateBeamPart(LanmeNo.CncWood.Service.Frame.LayeredFrame.Parsed.IParsedHost parsedHost, LanmeNo.CncWood.Service.Frame.LayeredFrame.Parsed.IParsedLayer layer, LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces.IParsedBeamWithCuts analyzedBeam)
        {

            var btlxPart = _partProcessingHelper.CreateBeamPart(parsedHost, layer, analyzedBeam.ParsedBeam);

            btlxPart.ParsedBeam = analyzedBeam;
            btlxPart.ParsedHost = parsedHost;
            btlxPart.ParsedLayer = layer;

            #region Module маркировка
            if (TotalFrameHelperUtils.IsPlateByContains(analyzedBeam.ParsedBeam?.E) || analyzedBeam.ParsedBeam != null && analyzedBeam.ParsedBeam.E.IsLog())
            {
                if (parsedHost.Frame.FrameAnalyzerConfig?.MarkingConfig?.PlatesMarkingRules?.ModuleMarkNamingRule != null)
                {
                    btlxPart.ModuleNumber = parsedHost.Frame.FrameAnalyzerConfig?.MarkingConfig?.PlatesMarkingRules.GenerateModuleMarkName(analyzedBeam.ParsedBeam?.E);
                }
            }
            else if (TotalFrameHelperUtils.IsStudByContainsOrEmptyUsage(analyzedBeam.ParsedBeam?.E) && !TotalFrameHelperUtils.IsDetail(analyzedBeam.ParsedBeam?.E))
            {
                if (parsedHost.Frame.FrameAnalyzerConfig?.MarkingConfig?.StudsMarkingRules?.ModuleMarkNamingRule != null)
                {
                    btlxPart.ModuleNumber = parsedHost.Frame.FrameAnalyzerConfig?.MarkingConfig?.StudsMarkingRules.GenerateModuleMarkName(analyzedBeam.ParsedBeam?.E);
                }
            }
            else if (TotalFrameHelperUtils.IsDetail(analyzedBeam.ParsedBeam?.E))
            {
                if (parsedHost.Frame.FrameAnalyzerConfig?.MarkingConfig?.WoodenDetailsMarkingRules?.ModuleMarkNamingRule != null)
                {
                    btlxPart.ModuleNumber = parsedHost.Frame.FrameAnalyzerConfig?.MarkingConfig?.WoodenDetailsMarkingRules.GenerateModuleMarkName(analyzedBeam.ParsedBeam?.E);
                }
            }
            #endregion

            #region Прочие типы маркировки
            if (TotalFrameHelperUtils.IsPlateByContains(analyzedBeam.ParsedBeam?.E) || analyzedBeam.ParsedBeam != null && analyzedBeam.ParsedBeam.E.IsLog())
            {
                if (parsedHost.Frame.FrameAnalyzerConfig?.MarkingConfig?.PlatesMarkingRules?.AnnotationNamingRule != null)
                {
                    btlxPart.Annotation = parsedHost.Frame.FrameAnalyzerConfig?.MarkingConfig?.PlatesMarkingRules.GenerateAnnotation(analyzedBeam.ParsedBeam?.E);
                }
                if (parsedHost.Frame.FrameAnalyzerConfig?.MarkingConfig?.PlatesMarkingRules?.ElementNumberNamingRule != null)
                {
                    btlxPart.ElementNumber = parsedHost.Frame.FrameAnalyzerConfig?.MarkingConfig?.PlatesMarkingRules.GenerateElementNumberName(analyzedBeam.ParsedBeam?.E);
                }
                if (parsedHost.Frame.FrameAnalyzerConfig?.MarkingConfig?.PlatesMarkingRules?.GroupNamingRule != null)
                {
                    btlxPart.Group = parsedHost.Frame.FrameAnalyzerConfig?.MarkingConfig?.PlatesMarkingRules.GenerateGroupName(analyzedBeam.ParsedBeam?.E);
                }
                if (parsedHost.Frame.FrameAnalyzerConfig?.MarkingConfig?.PlatesMarkingRules?.AssemblyNumberNamingRule != null)
                {
                    btlxPart.AssemblyNumber = parsedHost.Frame.FrameAnalyzerConfig?.MarkingConfig?.PlatesMarkingRules.GenerateAssemblyNumberName(analyzedBeam.ParsedBeam?.E);
                }
            }
            else if (TotalFrameHelperUtils.IsStudByContainsOrEmptyUsage(analyzedBeam.ParsedBeam?.E))
            {
                if (parsedHost.Frame.FrameAnalyzerConfig?.MarkingConfig?.StudsMarkingRules?.AnnotationNamingRule != null)
                {
                    btlxPart.Annotation = parsedHost.Frame.FrameAnalyzerConfig?.MarkingConfig?.StudsMarkingRules.GenerateAnnotation(analyzedBeam.ParsedBeam?.E);
                }
                if (parsedHost.Frame.FrameAnalyzerConfig?.MarkingConfig?.StudsMarkingRules?.ElementNumberNamingRule != null)
                {
                    btlxPart.ElementNumber = parsedHost.Frame.FrameAnalyzerConfig?.MarkingConfig?.StudsMarkingRules.GenerateElementNumberName(analyzedBeam.ParsedBeam?.E);
                }
                if (parsedHost.Frame.FrameAnalyzerConfig?.MarkingConfig?.StudsMarkingRules?.GroupNamingRule != null)
                {
                    btlxPart.Group = parsedHost.Frame.FrameAnalyzerConfig?.MarkingConfig?.StudsMarkingRules.GenerateGroupName(analyzedBeam.ParsedBeam?.E);
                }
                if (parsedHost.Frame.FrameAnalyzerConfig?.MarkingConfig?.StudsMarkingRules?.AssemblyNumberNamingRule != null)
                {
                    btlxPart.AssemblyNumber = parsedHost.Frame.FrameAnalyzerConfig?.MarkingConfig?.StudsMarkingRules.GenerateAssemblyNumberName(analyzedBeam.ParsedBeam?.E);
                }
            }
            #endregion

            btlxPart.Processings = new ComponentTypeProcessings();

            if (analyzedBeam.Cuts.Any(x => x.Type == LanmeNo.GeometryAnalyzer.Enums.CutType.BlockHouseHalfLapBTL))
            {
                GeometryAnalyzer.GeometryParsers.CutParsing.Cuts.AlongSideCutParsers.AlongSideCutParser.GroupAlongSideCuts(analyzedBeam);
            }

            var operationsList = new List<ProcessingBaseType>();

            if (!analyzedBeam.Cuts.IsNullOrEmptyIList())
            {
                analyzedBeam.Cuts = analyzedBeam.Cuts.OrderBy(x => x.DistanceFromStart1).ToList();

                var seatCuts = analyzedBeam.Cuts.FindAll(x => x.Type == GeometryAnalyzer.Enums.CutType.SeatCut && x.CutData.CutFaces != null && x.CutData.CutFaces.Count == 1)?.Cast<GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes.SeatCut>().ToList();

                if (seatCuts?.Count > 1)
                {
                    var groupedSeatCuts = seatCuts.GroupBy(x => x.DistanceFromStartByCenter, new LanmeNo.Utilities.Comparers.DoubleEqualityComparer());

                    foreach (var group in groupedSeatCuts)
                    {
                        double length = group.ElementAt(0).CutLenght;
                        if (group.Count() > 1 && group.All(x => length.IsDoublesEqual(x.CutLenght) && (Math.PI / 2.0).IsDoublesEqual(x.Angle) && 0d.IsDoublesEqual(x.Bevel) && (Math.PI / 2.0).IsDoublesEqual(x.RotationAngle)))
                        {
                            var newBlockHouseHalfLapBTLCut = new GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes.BlockHouseHalfLapBTL(group.ToList());

                            analyzedBeam.Cuts.RemoveAll(x => newBlockHouseHalfLapBTLCut.ShapingLapCuts.Any(c => c.GUID == x.GUID));
                            analyzedBeam.Cuts.Add(newBlockHouseHalfLapBTLCut);
                        }
                    }
                }

                foreach (var cI in analyzedBeam.Cuts)
                {
                    if (IsValidCutByConfig(cI, parsedHost.Frame.FrameAnalyzerConfig))
                    {
                        var calculatedCut = _btlxCutsManager.CalculateCut(parsedHost, analyzedBeam.ParsedBeam, cI);

                        if (calculatedCut != null)
                        {
                            switch (parsedHost.Frame.FrameAnalyzerConfig.ExportConfig.FrameElementsConfig.ProcessingQuality)
                            {
                                case ProcessingQualityEnum.AUTOMATIC:
                                    calculatedCut.ProcessingQuality = BTLxXml.ProcessingQualityType.automatic;
                                    break;
                                case ProcessingQualityEnum.FAST:
                                    calculatedCut.ProcessingQuality = BTLxXml.ProcessingQualityType.fast;
                                    break;
                                case ProcessingQualityEnum.VISIBLE:
                                    calculatedCut.ProcessingQuality = BTLxXml.ProcessingQualityType.visible;
                                    break;
                            }

                            if (calculatedCut.ProcessedCut == null)
                            {
                                calculatedCut.ProcessedCut = cI;
                            }
                            operationsList.Add(calculatedCut);
                        }
                    }
                }
            }

            var cCN = _btlxCutsManager.CreateBeamLabelMarking(analyzedBeam.ParsedBeam, btlxPart.MemberRole, parsedHost, parsedHost.GetRoundingPrecision());
            if (!cCN.IsNullOrEmptyIList())
            {
                foreach (var o in cCN)
                {
                    if (o != null)
                    {
                        operationsList.Add(o);
                    }
                }
            }

            var mrk = _btlxCutsManager.AddPositionMarkings(analyzedBeam, parsedHost, btlxPart.MemberRole, parsedHost.GetRoundingPrecision());
            if (!mrk.IsNullOrEmptyIList())
            {
                mrk = mrk.OrderBy(x => _btlxCutsManager.GetLenghtMeas(x.PositionLines)).ToList();
                mrk.ForEach(x =>
                {
                    if (x.PositionLines != null)
                    {
                        operationsList.Add(x.PositionLines);
                    }
                    if (x.Mark != null)
                    {
                        operationsList.Add(x.Mark);
                    }
                });
            }

            if (parsedHost.Frame.FrameAnalyzerConfig?.MarkingConfig?.WoodenDetailsMarkingRules?.CommonNamingRule.PrintDetailPositionLines == true)
            {
                if (!analyzedBeam.HostedDetails.IsNullOrEmptyIList())
                {
                    var mrkD = _btlxCutsManager.AddDetailsPositionMarkings(analyzedBeam, parsedHost);
                    if (!mrkD.IsNullOrEmptyIList())
                    {
                        mrkD = mrkD.OrderBy(x => _btlxCutsManager.GetLenghtMeas(x.PositionLines)).ToList();
                        mrkD.ForEach(x =>
                        {
                            if (x.PositionLines != null)
                            {
                                operationsList.Add(x.PositionLines);
                            }
                            if (x.Mark != null)
                            {
                                operationsList.Add(x.Mark);
                            }
                        });
                    }
                }
            }

            btlxPart.Processings.Items = operationsList;

            return btlxPart;
        }

        private bool IsValidCutByConfig(GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes.ICut cI, ExporterConfiguration.FrameAnalyzerConfiguration frameAnalyzerConfig)
        {
            try
            {
                var processLongitudinalCuts = frameAnalyzerConfig.ExportConfig.FrameElementsConfig.ProcessLongitudinalCuts;
                if (!processLongitudinalCuts && cI.Type == GeometryAnalyzer.Enums.CutType.BlockHouseHalfLapBTL)
                {
                    return false;
                }
            }
            catch (Exception)
            {
            }

            return true;
        }

        public BTLxXml.PartType CreateSidingTrimmingOutlinePart(LanmeNo.CncWood.Service.Frame.LayeredFrame.Parsed.IParsedHost parsedHost, LanmeNo.CncWood.Service.Frame.LayeredFrame.Parsed.IParsedSidingLayer layer)
        {
            if (layer.SidingTrimming == null)
            {
                return null;
            }

            BTLxXml.PartType part = null;

            var points = new List<Autodesk.Revit.DB.XYZ>();
            points.AddRange(layer.InternalBoundaryPoints.AllPoints);
            points.AddRange(layer.ExternalBoundaryPoints.AllPoints);

            var boundingPlanes = GeometryAnalyzer.Utils.BoundingPlanesUtils.CreateBoundingPlanes(points, parsedHost.FrameVectors);

            var outlineLines = _btlxCutsManager.CreateSidingTrimmingContourLines(layer.SidingTrimming, boundingPlanes, parsedHost.GetRoundingPrecision());
            if (outlineLines.IsNotEmpty())
            {
                part = _partProcessingHelper.CreateLayerOutlinePartForProccessing(parsedHost, layer);
                part.MemberRole = ComponentType.TrimmingPlane;
                part.Designation = "Trimming outline for " + layer.GetLayerName(false);
                part.Processings = new ComponentTypeProcessings();
                var opList = new List<ProcessingBaseType>();
                part.Processings.Items = opList;
                opList.AddRange(outlineLines);
            }

            return part;
        }
    }
}
