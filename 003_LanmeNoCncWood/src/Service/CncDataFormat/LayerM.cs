/*
 * Turns one parsed layer of a layered host into CNC export data. AnalyzeMembers converts the
 * layer's beams, sheets and sills into MemberM records. For combined layers it sends the sheets to
 * an insulation sub-layer and reorders and reclassifies plates. The later passes all read the
 * shared Members list: ExtractOpeningsFrames moves opening members out of it into SubFrames,
 * CalculateNailsForSidings fills SidingNails, and
 * CalculateStudPositionMarkingsForTopAndBottomStuds attaches markings to plates. So AnalyzeMembers
 * has to run first, and the siding pass also needs the nearest nailer layer in ParentHost.Layers
 * to already have its members. CalculateNailCurves only copies sheathing nailing results from the
 * parsed layer.
 */
using LanmeNo.CncUtils;
using LanmeNo.Common.Filtering.Implementations;
using LanmeNo.Common.Filtering.Interfaces;
using LanmeNo.CncWood.Service.Frame.LayeredFrame;
using LanmeNo.CncWood.Service.Frame.LayeredFrame.Parsed;
using LanmeNo.CncWood.Utils;
using LanmeNo.CollectionExtensions;
using LanmeNo.ElementExtentions;
using LanmeNo.ElementUtils;
using LanmeNo.Geometry;
using LanmeNo.Geometry.Extensions;
using LanmeNo.Geometry.Models;
using LanmeNo.GeometryAnalyzer.Enums;
using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers;
using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Implementations;
using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;
using LanmeNo.GeometryAnalyzer.GeometryParsers.PartParsers;
using LanmeNo.GeometryAnalyzer.Models;
using LanmeNo.GeometryAnalyzer.ValueObjects;
using LanmeNo.Revit.FramingExtensions4D.Classes.CNC.ExportConfig;
using LanmeNo.Revit.FramingExtensions4D.Classes.CNC.MarkingConfig;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using LanmeNo.Revit.FramingExtensions4D.Classes.Parts.PartAnalysis.PartAndFrame;
using LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Rules;
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
using LanmeNo.Revit.InsertExtensions.Insertion;
using LanmeNo.Revit.InsertExtensions.Intersections;
using LanmeNo.Revit.InsertExtensions.Model;
using LanmeNo.Revit.InsertExtensions.Model.Base;
using LanmeNo.Utilities;
using LanmeNo.Utilities.Extensions;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Element = Autodesk.Revit.DB.Element;
using Parameter = Autodesk.Revit.DB.Parameter;
using XYZ = Autodesk.Revit.DB.XYZ;

namespace LanmeNo.CncWood.Service.CncDataFormat;

public class LayerM
{
    /// <summary>
    /// Holds the default enum value until something is assigned, and the getter treats that value
    /// as "not set".
    /// </summary>
    private LayerDesignationType _layerDesignation;

    public SidingNailingConfig SidingNalingConfig;

    /// <summary>
    /// Returns the assigned designation, or falls back to the designation of the parsed layer's
    /// first frame layer. Assigning the enum's default value cannot override the fallback, because
    /// it is indistinguishable from never assigning.
    /// </summary>
    public LayerDesignationType LayerDesignation
    {
        get
        {
            if (_layerDesignation == default(LayerDesignationType))
            {
                return ParsedHostLayer.FirstLayer().LayerDesignation;
            }
            return _layerDesignation;
        }
        set
        {
            _layerDesignation = value;
        }
    }

    /// <summary>
    /// True when there is no parsed layer, or when either virtual flag of the parsed layer is set.
    /// Any exception while reading the flags yields false.
    /// </summary>
    public bool IsVirtualLayer
    {
        get
        {
            try
            {
                if (ParsedHostLayer != null)
                {
                    return ParsedHostLayer.IsVirtualByCompoundLayerStructureInfo || ParsedHostLayer.IsVirtual;
                }
                return true;
            }
            catch
            {
            }
            return false;
        }
    }

    /// <summary>
    /// Source of nearly all data in this class. Most members dereference it without a null check,
    /// so it must be set before AnalyzeMembers or any plane or designation access.
    /// </summary>
    public IParsedLayer ParsedHostLayer { get; set; }

    /// <summary>
    /// True only if at least one frame layer is marked main and also holds at least one element. A
    /// main layer with no elements does not count.
    /// </summary>
    public bool IsMain
    {
        get
        {
            return ParsedHostLayer.GetLayers().Any(delegate (FrameLayerM x)
            {
                if (x.IsMain)
                {
                    IList<Element> layerElements = x.LayerElements;
                    return !CollectionUtils.IsNullOrEmptyIList(layerElements);
                }
                return false;
            });
        }
    }

    /// <summary>
    /// Covers both horizontal and vertical siding designations.
    /// </summary>
    public bool IsSidingLayer()
    {
        if (LayerDesignation != LayerDesignationType.HorizontalSiding)
        {
            return LayerDesignation == LayerDesignationType.VerticalSiding;
        }
        return true;
    }

    /// <summary>
    /// Inner and exterior faces of the parsed layer. CalculateNailsForSidings uses PE for layers
    /// exterior from the core and PI otherwise.
    /// </summary>
    public Autodesk.Revit.DB.Plane PI => ParsedHostLayer.PI;

    public Autodesk.Revit.DB.Plane PE => ParsedHostLayer.PE;

    public CurrentCncNailingConfiguration CurrentLayerConfig { get; set; }

    public SheatingNailingConfig CurrentSheatingNailingConfigLayerConfig { get; set; }

    /// <summary>
    /// Stays null until CalculateNailCurves finds sheathing nailing on a paneling layer.
    /// </summary>
    public List<NailingCurve> NailCurves { get; set; }

    /// <summary>
    /// Each entry holds a nail point on the siding layer's working plane, the same point projected
    /// onto the nailer layer's plane, and the siding member it fastens.
    /// </summary>
    public List<Tuple<XYZ, XYZ, MemberM>> SidingNails = new List<Tuple<XYZ, XYZ, MemberM>>();

    public List<MemberM> Members { get; set; } = new List<MemberM>();

    public List<MemberM> Sills { get; set; } = new List<MemberM>();

    /// <summary>
    /// Filled by ExtractOpeningsFrames with opening modules whose members were removed from
    /// Members, ordered by distance from the parent's left plane.
    /// </summary>
    public List<SubFrameM> SubFrames = new List<SubFrameM>();

    public LayeredHostM ParentHost { get; set; }

    public DocumentContainer DocH { get; set; }

    /// <summary>
    /// Position within the host's layer stack; -1 means unset. The siding pass compares absolute
    /// differences of this index to pick the nearest nailer layer.
    /// </summary>
    public int LayerIndex = -1;

    /// <summary>
    /// Receives an insulation sub-layer when a combined layer has sheets.
    /// </summary>
    public List<LayerM> SubLayers = new List<LayerM>();

    /// <summary>
    /// Bounding planes of the parent frame. Their Left, Bottom and Back planes serve as the
    /// reference for the "byFrameBP" coordinates of sub-frames. Null when there is no parent, so
    /// callers that dereference it need ParentHost set.
    /// </summary>
    internal BoundingPlanes ParentBP
    {
        get
        {
            if (ParentHost == null)
            {
                return null;
            }
            return ParentHost.FramedHost.BP;
        }
    }

    public override string ToString()
    {
        return ParsedHostLayer.ToString();
    }
    /// <summary>
    /// Resolves a designation in priority order. A Membrane or Insulation material function wins
    /// first, and exceptions from reading the function are ignored. Next comes the frames
    /// configuration type, unless onlyByConfig is set. Last comes the layer type from
    /// configuration, with Invalid for anything unmapped. Example: a layer with no material
    /// function and ConfigurationType.Siding yields HorizontalSiding; with onlyByConfig true the
    /// same layer is decided by its FrameLayerType instead.
    /// </summary>
    public LayerDesignationType DefineLayerType(bool onlyByConfig = false)
    {
        try
        {
            if (ParsedHostLayer.GetLayerFunction() != Autodesk.Revit.DB.MaterialFunctionAssignment.None)
            {
                if (ParsedHostLayer.GetLayerFunction() == Autodesk.Revit.DB.MaterialFunctionAssignment.Membrane)
                {
                    return LayerDesignationType.Membrane;
                }
                if (ParsedHostLayer.GetLayerFunction() == Autodesk.Revit.DB.MaterialFunctionAssignment.Insulation)
                {
                    return LayerDesignationType.Insulation;
                }
            }
        }
        catch
        {
        }
        // Configuration types outside the six listed cases fall through to the layer-type mapping
        // below.
        if (!onlyByConfig)
        {
            switch (ParsedHostLayer.GetFramesConfigType())
            {
                case ConfigurationType.SecondaryFrame:
                    return LayerDesignationType.SecondaryFrame;
                case ConfigurationType.Wood:
                    return LayerDesignationType.MainFrame;
                case ConfigurationType.HorizontalNailer:
                    return LayerDesignationType.HorizontalNailer;
                case ConfigurationType.WoodNailer:
                    return LayerDesignationType.VerticalNailer;
                case ConfigurationType.Siding:
                    return LayerDesignationType.HorizontalSiding;
                case ConfigurationType.VerticalSiding:
                    return LayerDesignationType.VerticalSiding;
            }
        }
        // Both sheathing kinds collapse to Sheathing; any other FrameLayerType gives Invalid.
        return ParsedHostLayer.GetLayerTypeFromConfig() switch
        {
            FrameLayerType.Sheathing or FrameLayerType.LongSheathing => LayerDesignationType.Sheathing,
            FrameLayerType.PanelLayer => LayerDesignationType.Panel,
            FrameLayerType.SubFrameLayer => LayerDesignationType.SecondaryFrame,
            FrameLayerType.FrameLayer => LayerDesignationType.MainFrame,
            FrameLayerType.HorizontalNailerLayer => LayerDesignationType.HorizontalNailer,
            FrameLayerType.VerticalNailerLayer => LayerDesignationType.VerticalNailer,
            FrameLayerType.HorizontalSidingLayer => LayerDesignationType.HorizontalSiding,
            FrameLayerType.VerticalSidingLayer => LayerDesignationType.VerticalSiding,
            _ => LayerDesignationType.Invalid,
        };
    }

    /// <summary>
    /// Dispatches on the concrete parsed layer type and appends to Members, so a second call adds
    /// duplicates. In a combined layer only the framing goes into Members; its sheets become a
    /// separate insulation sub-layer. Sills are collected for every layer type that has them.
    /// </summary>
    internal void AnalyzeMembers()
    {
        if (ParsedHostLayer is ParsedFaramingLayer)
        {
            Members.AddRange(AnalyzeFraming());
        }
        else if (ParsedHostLayer is ParsedLayerPaneling)
        {
            Members.AddRange(AnalyzeSheathing());
        }
        else if (ParsedHostLayer is ParsedLayerCombined)
        {
            Members.AddRange(AnalyzeFraming());
            List<MemberM> list = AnalyzeSheathing();
            if (!CollectionUtils.IsNullOrEmptyIList(list))
            {
                AddInsulationSubLayer(list);
            }
        }
        // The null-conditional access lets a layer without a parsed host skip sill analysis.
        if (!CollectionUtils.IsNullOrEmptyIList(ParsedHostLayer?.Sills))
        {
            AnalyzeSills();
        }
    }

    /// <summary>
    /// Each sill becomes a WIS member whose width comes from the cached "WisH" property. A sill
    /// without that entry, or with a non-double value, throws at the cast and is skipped by the
    /// inner catch, while the remaining sills are still processed.
    /// </summary>
    private void AnalyzeSills()
    {
        try
        {
            foreach (IParsedElement sill in ParsedHostLayer.Sills)
            {
                try
                {
                    MemberM item = new MemberM
                    {
                        DocHolder = DocH,
                        ParsedElement = sill,
                        ParentLayer = this,
                        MemberType = ComponentType.WIS,
                        Length = sill.L_by_Solids,
                        Width = (double)sill.AdditionalCachedProperties["WisH"],
                        Height = sill.H_by_Solids,
                        CornerPoints = sill.CornerPoints
                    };
                    Sills.Add(item);
                }
                catch (Exception)
                {
                }
            }
        }
        catch (Exception)
        {
        }
    }

    /// <summary>
    /// Takes the framing either directly or from a combined layer. Only beams with at least one cut
    /// become members, each typed through HelperUtils using the frame vectors and the host's
    /// rotation flag. Extra plates are then demoted, and the list is sorted by the bottom-left
    /// corner in frame coordinates, X then Y. In a main layer the plates are finally moved to the
    /// front.
    /// </summary>
    private List<MemberM> AnalyzeFraming()
    {
        List<MemberM> list = new List<MemberM>();
        IParsedFramingLayer parsedFramingLayer = ParsedHostLayer as IParsedFramingLayer;
        if (parsedFramingLayer == null)
        {
            parsedFramingLayer = (ParsedHostLayer as ParsedLayerCombined)?.Framings;
        }
        if (parsedFramingLayer == null)
        {
            return list;
        }
        for (int i = 0; i < parsedFramingLayer.ParsedBeams.Count; i++)
        {
            IParsedBeamWithCuts parsedBeamWithCuts = parsedFramingLayer.ParsedBeams[i];
            // Beams whose Cuts list is null or empty are left out of the export entirely.
            if (!CollectionUtils.IsNullOrEmptyIList(parsedBeamWithCuts.Cuts))
            {
                MemberM item = new MemberM
                {
                    DocHolder = DocH,
                    ParsedBeam = parsedBeamWithCuts,
                    ParentLayer = this,
                    MemberType = HelperUtils.DefineFinalComponentType(parsedBeamWithCuts.ParsedBeam, parsedFramingLayer.GetBeamComponentTypesByFrameConfig(parsedBeamWithCuts.ParsedBeam.E), parsedFramingLayer.GetFramesConfigType(), ParentHost.FramedHost.Frame.GetFrameVectors(), ParentHost.Rotated90Clockwise),
                    Length = parsedBeamWithCuts.ParsedBeam.L_by_Solids,
                    Width = parsedBeamWithCuts.ParsedBeam.b(),
                    Height = parsedBeamWithCuts.ParsedBeam.h(),
                    CornerPoints = parsedBeamWithCuts.ParsedBeam.CornerPoints
                };
                list.Add(item);
            }
        }
        if (!CollectionUtils.IsNullOrEmptyIList(list))
        {
            // Runs once for bottom plates and once for top plates, each with its own
            // export-only-one setting. The resulting plate order is discarded by the sort that
            // follows.
            list = LeaveOnlyOneMemberAsBottomOrTopStud(list, ComponentType.BottomPlate, ParentHost.FramedHost.Frame.FrameAnalyzerConfig.ExportConfig.FrameElementsConfig.ExportOnlyOneBottomPlate);
            list = LeaveOnlyOneMemberAsBottomOrTopStud(list, ComponentType.TopPlate, ParentHost.FramedHost.Frame.FrameAnalyzerConfig.ExportConfig.FrameElementsConfig.ExportOnlyOneTopPlate);
            // BLPbyFrameBP is the member's bottom-left point expressed relative to the frame's
            // bounding planes, so the sort runs along the frame rather than in model coordinates.
            list = list.OrderBy(delegate (MemberM x)
            {
                return x.CornerPoints.BLPbyFrameBP.X;
            }).ThenBy(delegate (MemberM x)
            {
                return x.CornerPoints.BLPbyFrameBP.Y;
            }).ToList();
            // Puts plates first while keeping the X/Y order inside each group. Example: sorted
            // [stud A, bottom B, top T, stud C] becomes [B, T, A, C].
            if (IsMain)
            {
                List<MemberM> bottomPlates = list.FindAll((MemberM x) => x.MemberType == ComponentType.BottomPlate).OrderBy(delegate (MemberM x)
                {
                    return x.CornerPoints.BLPbyFrameBP.X;
                }).ThenBy(delegate (MemberM x)
                {
                    return x.CornerPoints.BLPbyFrameBP.Y;
                })
                    .ToList();
                List<MemberM> topPlates = list.FindAll((MemberM x) => x.MemberType == ComponentType.TopPlate).OrderBy(delegate (MemberM x)
                {
                    return x.CornerPoints.BLPbyFrameBP.X;
                }).ThenBy(delegate (MemberM x)
                {
                    return x.CornerPoints.BLPbyFrameBP.Y;
                })
                    .ToList();
                list.RemoveAll((MemberM x) => x.MemberType == ComponentType.BottomPlate || x.MemberType == ComponentType.TopPlate);
                if (!CollectionUtils.IsNullOrEmptyIList(bottomPlates))
                {
                    list.InsertRange(0, bottomPlates);
                }
                if (!CollectionUtils.IsNullOrEmptyIList(topPlates))
                {
                    // Inserts the top plates right after the bottom plates; with no bottom plates
                    // they start at index 0.
                    list.InsertRange(!CollectionUtils.IsNullOrEmptyIList(bottomPlates) ? bottomPlates.Count : 0, topPlates);
                }
            }
        }
        return list;
    }

    /// <summary>
    /// Creates a layer that shares this layer's document, host, parsed layer, configs and index,
    /// but is designated Insulation and owns only the given sheet members. Because the parsed layer
    /// is shared, its PI and PE planes are the same as this layer's.
    /// </summary>
    private void AddInsulationSubLayer(List<MemberM> partsAsInsulation)
    {
        try
        {
            LayerM item = new LayerM
            {
                DocH = DocH,
                ParentHost = ParentHost,
                ParsedHostLayer = ParsedHostLayer,
                CurrentLayerConfig = CurrentLayerConfig,
                CurrentSheatingNailingConfigLayerConfig = CurrentSheatingNailingConfigLayerConfig,
                LayerIndex = LayerIndex,
                LayerDesignation = LayerDesignationType.Insulation,
                Members = partsAsInsulation
            };
            SubLayers.Add(item);
        }
        catch (Exception)
        {
        }
    }

    /// <summary>
    /// Outside a main layer, every member of the given plate type becomes a HorizontalStud. In a
    /// main layer the plates are ordered by Z, then X, then Y (Y descending for top plates). The
    /// first one always stays a plate. Each other plate stays a plate only when leaveOnlyOne is
    /// false and its Y equals the first one's. Example: bottom plates with Y 0, 0 and 0.5 and
    /// leaveOnlyOne false keep two plates and demote the third; with leaveOnlyOne true only the
    /// first remains. On any exception the list is returned in whatever state it reached.
    /// </summary>
    private List<MemberM> LeaveOnlyOneMemberAsBottomOrTopStud(List<MemberM> layerMembers, ComponentType studType, bool leaveOnlyOne)
    {
        try
        {
            if (layerMembers.Any((MemberM x) => x.MemberType == studType))
            {
                if (!IsMain)
                {
                    foreach (MemberM layerMember in layerMembers)
                    {
                        if (layerMember.MemberType == studType)
                        {
                            layerMember.MemberType = ComponentType.HorizontalStud;
                        }
                    }
                }
                else
                {
                    List<MemberM> list = layerMembers.FindAll((MemberM x) => x.MemberType == studType);
                    list = ((studType == ComponentType.TopPlate) ? list.OrderBy((MemberM z) => z.CornerPoints.BLPbyFrameBP.Z).ThenBy(delegate (MemberM x)
                    {
                        return x.CornerPoints.BLPbyFrameBP.X;
                    }).ThenByDescending(delegate (MemberM x)
                    {
                        return x.CornerPoints.BLPbyFrameBP.Y;
                    }).ToList() : list.OrderBy((MemberM z) => z.CornerPoints.BLPbyFrameBP.Z).ThenBy(delegate (MemberM x)
                    {
                        return x.CornerPoints.BLPbyFrameBP.X;
                    }).ThenBy(delegate (MemberM x)
                    {
                        return x.CornerPoints.BLPbyFrameBP.Y;
                    }).ToList());
                    layerMembers.RemoveAll((MemberM x) => x.MemberType == studType);
                    // Reference Y of the kept plate, compared with a tolerance through
                    // IsDoubleEqual.
                    double y = list[0].CornerPoints.BLPbyFrameBP.Y;
                    layerMembers.Add(list[0]);
                    for (int i = 1; i < list.Count; i++)
                    {
                        if (leaveOnlyOne || !y.IsDoubleEqual(list[i].CornerPoints.BLPbyFrameBP.Y))
                        {
                            list[i].MemberType = ComponentType.HorizontalStud;
                        }
                        layerMembers.Add(list[i]);
                    }
                }
            }
        }
        catch (Exception)
        {
        }
        return layerMembers;
    }

    /// <summary>
    /// Creates one member per sheet. The type comes from the first frame layer's designation, or is
    /// Insulation in a combined layer. Length is the BLP–BRP distance, width is the BLP–TLP
    /// distance, height is the layer thickness, and the material index comes from the layer
    /// material's "Material Index" parameter when one exists. The result is sorted by
    /// frame-relative X, then Y.
    /// </summary>
    private List<MemberM> AnalyzeSheathing()
    {
        List<MemberM> parts = new List<MemberM>();
        try
        {
            IParsedPanelingLayer iParsedPanelingLayer = ParsedHostLayer as ParsedLayerPaneling;
            if (iParsedPanelingLayer == null)
            {
                iParsedPanelingLayer = (ParsedHostLayer as ParsedLayerCombined)?.Panels;
            }
            if (iParsedPanelingLayer == null)
            {
                return parts;
            }
            if (!CollectionUtils.IsNullOrEmptyIList(iParsedPanelingLayer.Sheets))
            {
                (from x in iParsedPanelingLayer.GetLayers().SelectMany((FrameLayerM x) => x.LayerParts)
                 select x).ToList();
                foreach (IParsedSheat sheet in iParsedPanelingLayer.Sheets)
                {
                    try
                    {
                        // A sheet that is not a ParsedSheat gives null here, so reading E throws
                        // and that sheet is skipped by the catch below.
                        ParsedSheat parsedSheat = sheet as ParsedSheat;
                        MemberM item = new MemberM
                        {
                            DocHolder = DocH,
                            PartE = parsedSheat.E,
                            ParentLayer = this,
                            MemberType = HelperUtils.DefineComponentType(iParsedPanelingLayer.FirstLayer().LayerDesignation),
                            ParserLayer = iParsedPanelingLayer,
                            ParsedSheat = sheet,
                            CornerPoints = parsedSheat.CornerPoints
                        };
                        // Sheets in a combined layer are always typed Insulation, which matches
                        // the sub-layer they are handed to.
                        if (ParsedHostLayer is ParsedLayerCombined)
                        {
                            item.MemberType = ComponentType.Insulation;
                        }
                        item.Length = parsedSheat.CornerPoints.BLP.DistanceTo(parsedSheat.CornerPoints.BRP);
                        item.Width = parsedSheat.CornerPoints.BLP.DistanceTo(parsedSheat.CornerPoints.TLP);
                        item.Height = ParsedHostLayer.GetThickness();
                        // MaterialIndex is left at its default when the material has no such
                        // parameter.
                        Parameter parameter = ParameterUtilsAc.GetParameter(ParsedHostLayer.GetLayerMaterial(), "Material Index");
                        if (parameter != null)
                        {
                            item.MaterialIndex = parameter.AsInteger();
                        }
                        parts.Add(item);
                    }
                    catch
                    {
                    }
                }
                if (!CollectionUtils.IsNullOrEmptyIList(parts))
                {
                    parts = parts.OrderBy(delegate (MemberM x)
                    {
                        return x.CornerPoints.BLPbyFrameBP.X;
                    }).ThenBy(delegate (MemberM x)
                    {
                        return x.CornerPoints.BLPbyFrameBP.Y;
                    }).ToList();
                }
            }
        }
        catch
        {
        }
        return parts;
    }

    /// <summary>
    /// Copies the applied sheathing config, the CNC nailing configuration and the nail curves from
    /// the parsed paneling layer. Layers without sheathing nailing keep their current values.
    /// </summary>
    internal void CalculateNailCurves()
    {
        try
        {
            if (ParsedHostLayer is IParsedPanelingLayer parsedPanelingLayer && parsedPanelingLayer.SheathingNailing != null)
            {
                CurrentSheatingNailingConfigLayerConfig = parsedPanelingLayer.SheathingNailing.AppliedConfig;
                CurrentLayerConfig = parsedPanelingLayer.SheathingNailing.AppliedCncNailingConfiguration;
                NailCurves = parsedPanelingLayer.SheathingNailing.NailCurves;
            }
        }
        catch
        {
        }
    }

    /// <summary>
    /// Places siding nails where siding members cross members of the nearest nailer layer. The
    /// siding working plane is PE for layers exterior from the core and PI otherwise. Vertical
    /// siding looks for a vertical nailer layer and anything else looks for a horizontal one.
    /// Nailer and siding centre lines are projected onto the working plane. Points are laid out
    /// along each crossing span and shifted by side or end offsets. Points in nailing-free zones
    /// are dropped, as are points whose axis misses either member's body. Null filters are replaced
    /// with EmptyFilter instances.
    /// </summary>
    internal void CalculateNailsForSidings(IFilter<Autodesk.Revit.DB.Element> sidingElementsFiltering, IFilter<Autodesk.Revit.DB.Element> nailerElementsFiltering, XAxisSettings layoutSettings, List<BoundingPlanes> nailingFreeZoneBP)
    {
        if (sidingElementsFiltering == null)
        {
            sidingElementsFiltering = new EmptyFilter<Autodesk.Revit.DB.Element>();
        }
        if (nailerElementsFiltering == null)
        {
            nailerElementsFiltering = new EmptyFilter<Autodesk.Revit.DB.Element>();
        }
        Autodesk.Revit.DB.Plane plane = (ParsedHostLayer.IsExteriorFromCore() ? PE : PI);
        LayerDesignationType searchType = ((ParsedHostLayer.FirstLayer().LayerDesignation != LayerDesignationType.VerticalSiding) ? LayerDesignationType.HorizontalNailer : LayerDesignationType.VerticalNailer);
        if (CollectionUtils.IsNullOrEmptyIList(Members))
        {
            return;
        }
        if (!Members.Any((MemberM x) => x.ParsedBeam != null && x.ParsedBeam.ParsedBeam != null && x.ParsedBeam.ParsedBeam != null))
        {
            return;
        }
        List<MemberM> sidingMembers = Members.FindAll((MemberM x) => x.ParsedBeam != null && x.ParsedBeam.ParsedBeam != null && sidingElementsFiltering.Belongs(x.ParsedBeam?.ParsedBeam?.E));
        if (!CollectionUtils.IsNullOrEmptyIList(sidingMembers))
        {
            // The nearest layer is the one with the smallest absolute index difference. OrderBy is
            // stable, so ties go to the earlier layer in ParentHost.Layers.
            LayerM nailerLayer = (from x in ParentHost.Layers.FindAll((LayerM x) => x.ParsedHostLayer?.FirstLayer().LayerDesignation == searchType)
                             orderby Math.Abs(LayerIndex - x.LayerIndex)
                             select x).FirstOrDefault();
            if (nailerLayer == null)
            {
                return;
            }
            // Nail points are also projected onto this face of the nailer layer. The face taken is
            // the opposite of the one used for the siding plane.
            Autodesk.Revit.DB.Plane nailerLayerPlane = (ParsedHostLayer.IsExteriorFromCore() ? nailerLayer.PI : nailerLayer.PE);
            if (nailerLayer == null || nailerLayer.Members == null)
            {
                return;
            }
            if (!nailerLayer.Members.Any((MemberM x) => x.ParsedBeam != null && x.ParsedBeam.ParsedBeam != null && x.ParsedBeam.ParsedBeam != null))
            {
                return;
            }
            List<Tuple<Autodesk.Revit.DB.Line, IParsedBeam>> projectedNailerLines = new List<Tuple<Autodesk.Revit.DB.Line, IParsedBeam>>();
            List<MemberM> nailerMembers = nailerLayer.Members.FindAll(delegate (MemberM c)
            {
                if (c.ParsedBeam != null && c.ParsedBeam.ParsedBeam != null && c.ParsedBeam.ParsedBeam.E != null && c.ParsedBeam.ParsedBeam != null)
                {
                    // With the filter substituted above this is never null, so the fallback to
                    // true does not apply.
                    return nailerElementsFiltering?.Belongs(c.ParsedBeam.ParsedBeam.E) ?? true;
                }
                return false;
            });
            if (CollectionUtils.IsNullOrEmptyIList(nailerMembers))
            {
                return;
            }
            nailerMembers.ForEach(delegate (MemberM x)
            {
                projectedNailerLines.Add(Tuple.Create(ProjectionUtils.LineProjectationOnPlane(plane, x.ParsedBeam.ParsedBeam.LC_by_Solids as Autodesk.Revit.DB.Line), x.ParsedBeam.ParsedBeam));
            });
            // Shift direction for points away from siding ends: up the frame for vertical siding,
            // left to right otherwise.
            XYZ defaultOffsetDirection = ((ParsedHostLayer.FirstLayer().LayerDesignation == LayerDesignationType.VerticalSiding) ? ParentHost.FramedHost.Frame.GetFrameVectors().BottomToTop : ParentHost.FramedHost.Frame.GetFrameVectors().LeftToRight);
            if (CollectionUtils.IsNullOrEmptyIList(projectedNailerLines))
            {
                return;
            }
            projectedNailerLines.RemoveAll((Tuple<Autodesk.Revit.DB.Line, IParsedBeam> x) => x == null);
            if (CollectionUtils.IsNullOrEmptyIList(projectedNailerLines))
            {
                return;
            }
            // The original offsets are kept locally and SideOffset is zeroed in the shared
            // settings. The layouter then places points on the span itself, and the offset is
            // added manually per point below. The value is restored after the loop, so the
            // caller's settings object is modified in the meantime.
            double sideOffset = layoutSettings.SideOffset;
            double freeEndOffset = layoutSettings.FreeEndOffset;
            double splitEndOffset = layoutSettings.SplitEndOffset;
            layoutSettings.SideOffset = 0.0;
            SDRule rule = new SDRule
            {
                XAxis = layoutSettings
            };
            ConnectedParsedBeamsCollectorByAnyBoundingPlaneIntersectionUncutedLines connectedParsedBeamsCollectorByAnyBoundingPlaneIntersectionUncutedLines = new ConnectedParsedBeamsCollectorByAnyBoundingPlaneIntersectionUncutedLines(true);
            List<IParsedBeam> projectedSidingLines = sidingMembers.Select((MemberM x) => x.ParsedBeam.ParsedBeam).ToList();
            foreach (MemberM member in sidingMembers)
            {
                try
                {
                    // Members flagged as built in place, or lacking a parsed beam or element, get
                    // no siding nails.
                    if (member.ParsedBeam == null || member.ParsedBeam.ParsedBeam == null || member.ParsedBeam.ParsedBeam.E == null || member.ParsedBeam.ParsedBeam == null || ParameterUtilsAc.GetParameterValueAsBooleanNotNullable(member.ParsedBeam.ParsedBeam.E, CNC_Constanst.Parameter_Build_in_Place))
                    {
                        continue;
                    }
                    Autodesk.Revit.DB.Line line = ProjectionUtils.LineProjectationOnPlane(plane, member.ParsedBeam.ParsedBeam.LC_by_Solids as Autodesk.Revit.DB.Line);
                    BeamEndType rightEndType = BeamEndType.FreeEnd;
                    BeamEndType leftEndType = BeamEndType.FreeEnd;
                    // An unbound copy of the centre line lets collinear siding pieces be found
                    // even when they do not overlap this piece (tolerance 0.001).
                    Autodesk.Revit.DB.Curve curve = line.Clone();
                    curve.MakeUnbound();
                    List<IParsedBeam> collinearSidingBeams = projectedSidingLines.FindAll((IParsedBeam x) => !x.E.UniqueId.Equals(member.ParsedBeam.ParsedBeam.E.UniqueId) && plane.Project(x.LC_by_Solids).IsOnCurve(curve, 0.001));
                    if (collinearSidingBeams != null && collinearSidingBeams.Count > 0)
                    {
                        // Only siding beams on the same line are checked for connections. A
                        // connection on the right or left marks that end as connected, and
                        // connected ends later use SplitEndOffset instead of FreeEndOffset.
                        List<ConnectedParsedBeamInfo> connectedBeams = connectedParsedBeamsCollectorByAnyBoundingPlaneIntersectionUncutedLines.CollectConnectedBeams(member.ParsedBeam.ParsedBeam, collinearSidingBeams);
                        if (connectedBeams != null && connectedBeams.Any((ConnectedParsedBeamInfo x) => x.Position == CutPosition.Right))
                        {
                            rightEndType = BeamEndType.ConnectedEnd;
                        }
                        if (connectedBeams != null && connectedBeams.Any((ConnectedParsedBeamInfo x) => x.Position == CutPosition.Left))
                        {
                            leftEndType = BeamEndType.ConnectedEnd;
                        }
                    }
                    foreach (Tuple<Autodesk.Revit.DB.Line, IParsedBeam> nailerLine in projectedNailerLines)
                    {
                        bool foundBySidePlane = false;
                        Autodesk.Revit.DB.Plane nailerLeftPlane = null;
                        Autodesk.Revit.DB.Plane nailerRightPlane = null;
                        // The nailer's side planes bound its width across the siding; they serve
                        // as a fallback crossing test and to cut the siding span.
                        nailerLine.Item2.BP.FindLeftRightSidePlanesForCutPossition(plane, ref nailerLeftPlane, ref nailerRightPlane);
                        List<XYZ> intersections = IntersectionUtils.FindLineIntersectionsReal(line, new List<Autodesk.Revit.DB.Line> { nailerLine.Item1 }, null);
                        // When the two lines do not intersect directly, the siding line is tested
                        // against the nailer's left side plane, then its right one. A hit is
                        // flagged so that it can be dropped later unless it involves a siding end.
                        if (CollectionUtils.IsNullOrEmptyIList(intersections))
                        {
                            XYZ leftPlaneIntersection = nailerLeftPlane.Intersect(line, false);
                            if (leftPlaneIntersection != null)
                            {
                                foundBySidePlane = true;
                                intersections = new List<XYZ> { leftPlaneIntersection };
                            }
                            if (leftPlaneIntersection == null)
                            {
                                XYZ rightPlaneIntersection = nailerRightPlane.Intersect(line, false);
                                if (rightPlaneIntersection != null)
                                {
                                    foundBySidePlane = true;
                                    intersections = new List<XYZ> { rightPlaneIntersection };
                                }
                            }
                        }
                        if (CollectionUtils.IsNullOrEmptyIList(intersections))
                        {
                            continue;
                        }
                        Autodesk.Revit.DB.Plane memberLeftPlane = null;
                        Autodesk.Revit.DB.Plane memberRightPlane = null;
                        member.ParsedBeam.ParsedBeam.BP.FindLeftRightSidePlanesForCutPossition(plane, ref memberLeftPlane, ref memberRightPlane);
                        if (memberLeftPlane == null || memberRightPlane == null)
                        {
                            continue;
                        }
                        try
                        {
                            // nailerSpan is the stretch of the nailer line between the siding
                            // member's side planes, that is the siding width over the nailer.
                            // memberSpan is the stretch of the siding line between the nailer's
                            // side planes.
                            XYZ nailerSpanStart = memberLeftPlane.Intersect(nailerLine.Item1, true);
                            XYZ nailerSpanEnd = memberRightPlane.Intersect(nailerLine.Item1, true);
                            Autodesk.Revit.DB.Line nailerSpan = nailerSpanStart.NewLine(nailerSpanEnd, true) as Autodesk.Revit.DB.Line;
                            XYZ memberSpanStart = nailerLeftPlane.Intersect(line, true);
                            XYZ memberSpanEnd = nailerRightPlane.Intersect(line, true);
                            Autodesk.Revit.DB.Line memberSpan = memberSpanStart.NewLine(memberSpanEnd, true) as Autodesk.Revit.DB.Line;
                            // A crossing found only through a side plane counts only if a siding
                            // end lies inside memberSpan; otherwise the siding just passes
                            // alongside the nailer.
                            if (foundBySidePlane && !memberSpan.IsOnCurve(line.EndPoint(0), 0.001) && !memberSpan.IsOnCurve(line.EndPoint(1), 0.001))
                            {
                                continue;
                            }
                            // When a siding end sits over the nailer, the nailer span is moved to
                            // run through that end point in the nailer direction, so layout points
                            // line up with the end. End 1 wins when both ends qualify.
                            if (memberSpan.IsOnCurve(line.EndPoint(0), 0.001) || memberSpan.IsOnCurve(line.EndPoint(1), 0.001))
                            {
                                Autodesk.Revit.DB.Curve other = line.EndPoint(0).NewLine(nailerSpan.Direction, false);
                                if (memberSpan.IsOnCurve(line.EndPoint(1), 0.001))
                                {
                                    other = line.EndPoint(1).NewLine(nailerSpan.Direction, false);
                                }
                                XYZ shiftedSpanStart = memberLeftPlane.Intersect(other, true);
                                nailerSpanEnd = memberRightPlane.Intersect(other, true);
                                nailerSpan = shiftedSpanStart.NewLine(nailerSpanEnd, true) as Autodesk.Revit.DB.Line;
                            }
                            // An end at point 0 is labelled Right and an end at point 1 Left,
                            // matching the left/right labels of the connection check above. A span
                            // with no end on it stays None and uses the default direction and side
                            // offset.
                            CutPosition cutPosition = CutPosition.None;
                            if (nailerSpan.IsOnCurve(line.EndPoint(0), 0.001) || memberSpan.IsOnCurve(line.EndPoint(0), 0.001))
                            {
                                cutPosition = CutPosition.Right;
                            }
                            else if (nailerSpan.IsOnCurve(line.EndPoint(1), 0.001) || memberSpan.IsOnCurve(line.EndPoint(1), 0.001))
                            {
                                cutPosition = CutPosition.Left;
                            }
                            // A new layouter is built for each span using the rule that carries
                            // the zero side offset.
                            foreach (LanmeNo.Revit.InsertExtensions.Model.DetailsLayout detailLayout in new DetailsLayouter(null, rule, DocH.Doc, null, null).GetDetailLayouts(nailerSpan))
                            {
                                foreach (PointDetailInsertion layoutP in detailLayout.LayoutPoints())
                                {
                                    // Points inside any nailing-free zone, within a tolerance of
                                    // 0.017, are skipped.
                                    if (nailingFreeZoneBP != null && nailingFreeZoneBP.Any((BoundingPlanes nfz) => nfz.IsPointInside(layoutP.LayoutLocation, true, 0.017)))
                                    {
                                        continue;
                                    }
                                    double endOffset = sideOffset;
                                    XYZ offsetDirection = defaultOffsetDirection;
                                    // At a siding end, the point is pushed along that end's plane
                                    // normal by SplitEndOffset when the end is connected, or by
                                    // FreeEndOffset when it is free. Example: with SplitEndOffset
                                    // 0.03 at a connected Right end, the nail is the layout point
                                    // plus Right.Normal × 0.03.
                                    if (cutPosition == CutPosition.Right || cutPosition == CutPosition.Left)
                                    {
                                        if (cutPosition == CutPosition.Right)
                                        {
                                            offsetDirection = member.ParsedBeam.ParsedBeam.BP.Right.Normal;
                                        }
                                        else
                                        {
                                            offsetDirection = member.ParsedBeam.ParsedBeam.BP.Left.Normal;
                                        }
                                        if (cutPosition == CutPosition.Right && rightEndType == BeamEndType.ConnectedEnd)
                                        {
                                            endOffset = splitEndOffset;
                                        }
                                        else if (cutPosition == CutPosition.Left && leftEndType == BeamEndType.ConnectedEnd)
                                        {
                                            endOffset = splitEndOffset;
                                        }
                                        else if (cutPosition == CutPosition.Right || cutPosition == CutPosition.Left)
                                        {
                                            endOffset = freeEndOffset;
                                        }
                                    }
                                    XYZ nailLocation = layoutP.LayoutLocation + offsetDirection * endOffset;
                                    try
                                    {
                                        // Casts a line along the plane normal through the nail and
                                        // rejects the nail when it meets the nailer face outside
                                        // the nailer's bounds. If no face matches the normal, the
                                        // test is passed. An exception in either test leaves the
                                        // nail in place.
                                        Autodesk.Revit.DB.Plane nailerFacePlane = nailerLine.Item2.BP.FindPlaneByNormal(plane.Normal, false);
                                        if (nailerFacePlane != null)
                                        {
                                            Autodesk.Revit.DB.Curve nailAxisToNailer = nailLocation.NewLine(plane.Normal, false);
                                            XYZ pointOnNailer = nailerFacePlane.Intersect(nailAxisToNailer, true);
                                            if (pointOnNailer != null && !nailerLine.Item2.BP.IsPointInside(pointOnNailer, true, 0.017))
                                            {
                                                continue;
                                            }
                                        }
                                        // Applies the same check against the siding member's own
                                        // body.
                                        Autodesk.Revit.DB.Plane memberFacePlane = member.ParsedBeam.ParsedBeam.BP.FindPlaneByNormal(plane.Normal, false);
                                        if (memberFacePlane != null)
                                        {
                                            Autodesk.Revit.DB.Curve nailAxisToMember = nailLocation.NewLine(plane.Normal, false);
                                            XYZ pointOnMember = memberFacePlane.Intersect(nailAxisToMember, true);
                                            if (pointOnMember != null && !member.ParsedBeam.ParsedBeam.BP.IsPointInside(pointOnMember, true, 0.017))
                                            {
                                                continue;
                                            }
                                        }
                                    }
                                    catch
                                    {
                                    }
                                    SidingNails.Add(new Tuple<XYZ, XYZ, MemberM>(nailLocation, ProjectionUtils.PointProjectionOnPlane(nailerLayerPlane, nailLocation), member));
                                }
                            }
                        }
                        catch
                        {
                        }
                    }
                }
                catch
                {
                }
            }
            layoutSettings.SideOffset = sideOffset;
        }
    }

    /// <summary>
    /// Perpendicular distance from a sub-frame's frame-relative bottom-left point to the parent's
    /// left plane, used as the sort key for SubFrames.
    /// </summary>
    private double DistanceToParentLeft(SubFrameM x)
    {
        return x.BLPbyFrameBP.DistanceTo(ProjectionUtils.PointProjectionOnPlane(ParentBP.Left, x.BLPbyFrameBP));
    }

    /// <summary>
    /// Considers only bottom and top plates with a parsed beam and at least one beam marking.
    /// Members already moved into sub-frames by ExtractOpeningsFrames are not in Members, so they
    /// are neither processed nor found as marked members.
    /// </summary>
    internal void CalculateStudPositionMarkingsForTopAndBottomStuds(MarkingConfigVM markingConfig)
    {
        if (!CollectionUtils.IsNullOrEmptyIList(Members))
        {
            List<MemberM> studs = (from x in Members
                                   where (x.MemberType == ComponentType.BottomPlate || x.MemberType == ComponentType.TopPlate) && x.ParsedBeam.ParsedBeam != null && !CollectionUtils.IsNullOrEmptyIList(x.ParsedBeam.ParsedBeam.BeamMarkings())
                                   select x).ToList();
            CalculateMarkingPositions(studs, markingConfig);
        }
    }

    /// <summary>
    /// For each plate, a marking is kept when the marked beam counts as a stud and the stud rules
    /// print positions, or whenever the plate rules print positions. It is also kept only if the
    /// marked element's UniqueId matches a member of this layer. StudMarkings is replaced only when
    /// at least one marking survives, so an earlier value is kept otherwise.
    /// </summary>
    private void CalculateMarkingPositions(List<MemberM> studs, MarkingConfigVM markingConfig)
    {
        if (CollectionUtils.IsNullOrEmptyIList(studs))
        {
            return;
        }
        foreach (MemberM stud in studs)
        {
            List<PositionMarking> list = new List<PositionMarking>();
            foreach (MarkingInfo mi in stud.ParsedBeam.ParsedBeam.BeamMarkings())
            {
                if ((TotalFrameHelperUtils.IsStudByContainsOrEmptyUsage(mi.Beam.E) && markingConfig.StudsMarkingRules.CommonNamingRule.PrintMembersPositions) || markingConfig.PlatesMarkingRules.CommonNamingRule.PrintMembersPositions)
                {
                    MemberM memberM = Members.Find((MemberM x) => x.ParsedBeam != null && x.ParsedBeam.ParsedBeam != null && x.ParsedBeam.ParsedBeam.E != null && x.ParsedBeam.ParsedBeam.E.UniqueId == mi.MarkedUID);
                    if (memberM != null)
                    {
                        list.Add(new PositionMarking
                        {
                            MarkedMember = memberM,
                            Marking = mi
                        });
                    }
                }
            }
            if (!CollectionUtils.IsNullOrEmptyIList(list))
            {
                stud.StudMarkings = list;
            }
        }
    }

    /// <summary>
    /// Each opening module of the framing becomes a SubFrameM. Its bounding planes are derived from
    /// the module's members between PI and PE. Its four corners are where those planes meet the
    /// host's Back plane, taken in order as BLP, TLP, TRP and BRP and each re-expressed in
    /// parent-frame coordinates. The module's members are moved from Members into the sub-frame.
    /// Fewer than four corners or any other exception ends the loop, but sub-frames added so far
    /// are kept.
    /// </summary>
    internal void ExtractOpeningsFrames()
    {
        try
        {
            IParsedFramingLayer iParsedFramingLayer = ParsedHostLayer as IParsedFramingLayer;
            // A combined layer always takes its framing part here, replacing whatever the
            // interface cast gave.
            if (ParsedHostLayer is ParsedLayerCombined)
            {
                iParsedFramingLayer = (ParsedHostLayer as ParsedLayerCombined)?.Framings;
            }
            if (iParsedFramingLayer == null)
            {
                return;
            }
            if (iParsedFramingLayer.GetLayerFrameOpeningsModules().IsNotEmpty())
            {
                foreach (FrameLayerModule fo in iParsedFramingLayer.GetLayerFrameOpeningsModules())
                {
                    BoundingPlanes boundingPlanes = ModelParsingUtils.DefineBoundingPlanesByMainFrame(fo.Members, PI, PE, ParentHost.FramedHost.Frame.GetFrameVectors(), true, false);
                    // Modules whose planes cannot be built, or that do not cross the Back plane,
                    // are skipped and their members stay in Members.
                    if (boundingPlanes == null)
                    {
                        continue;
                    }
                    List<XYZ> cornerPointsOfPlanesIntersectingPlane = boundingPlanes.GetCornerPointsOfPlanesIntersectingPlane(ParentHost.FramedHost.BP.Back);
                    if (CollectionUtils.IsNullOrEmptyIList(cornerPointsOfPlanesIntersectingPlane))
                    {
                        continue;
                    }
                    SubFrameM item = new SubFrameM
                    {
                        BP = boundingPlanes,
                        BLP = cornerPointsOfPlanesIntersectingPlane[0],
                        BLPbyFrameBP = ModelParsingUtils.RecalculatePointByPlanes(cornerPointsOfPlanesIntersectingPlane[0], ParentBP.Left, ParentBP.Bottom, ParentBP.Back),
                        TLP = cornerPointsOfPlanesIntersectingPlane[1],
                        TLPbyFrameBP = ModelParsingUtils.RecalculatePointByPlanes(cornerPointsOfPlanesIntersectingPlane[1], ParentBP.Left, ParentBP.Bottom, ParentBP.Back),
                        TRP = cornerPointsOfPlanesIntersectingPlane[2],
                        TRPbyFrameBP = ModelParsingUtils.RecalculatePointByPlanes(cornerPointsOfPlanesIntersectingPlane[2], ParentBP.Left, ParentBP.Bottom, ParentBP.Back),
                        BRP = cornerPointsOfPlanesIntersectingPlane[3],
                        BRPbyFrameBP = ModelParsingUtils.RecalculatePointByPlanes(cornerPointsOfPlanesIntersectingPlane[3], ParentBP.Left, ParentBP.Bottom, ParentBP.Back),
                        SubFrame = fo,
                        Members = Members.FindAll((MemberM x) => fo.Members.Any((Element f) => f.UniqueId == x.ParsedBeam?.ParsedBeam?.E.UniqueId)),
                    };
                    Members.RemoveAll((MemberM x) => fo.Members.Any((Element f) => f.UniqueId == x.ParsedBeam?.ParsedBeam?.E?.UniqueId));
                    SubFrames.Add(item);
                }
            }

            if (!CollectionUtils.IsNullOrEmptyIList(SubFrames))
            {
                // Orders sub-frames from the parent's left side outward; this requires ParentBP to
                // be non-null.
                SubFrames = SubFrames.OrderBy(DistanceToParentLeft).ToList();
            }
        }
        catch
        {
        }
    }
}
