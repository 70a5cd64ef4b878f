/*
 * Adds nail-pierce cuts to beams of secondary framing layers wherever those beams lie over
 * selected studs of the main layer. Nail picks one secondary-framing configuration per layer by
 * the layer's index from the core. It then lays out points along each filtered beam's axis,
 * projected onto the beam face that points the same way as the layer's external normal. It keeps
 * only points that sit inside the beam's side planes and whose short ray back toward the core hits
 * the joined stud solid. The surviving points become nailing commands that are appended to the
 * beam's Cuts. The host is changed in place and returned.
 */
using Autodesk.Revit.DB;
using LanmeNo.CncWood.BuisnessLogic.Frame.LayeredFrame.ExtensionMethods;
using LanmeNo.CncWood.Service.Frame.LayeredFrame.Parsed;
using LanmeNo.Geometry.Comparers;
using LanmeNo.Geometry.Extensions;
using LanmeNo.Geometry;
using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;
using LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.Cuts.Nailing;
using LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes;
using LanmeNo.GeometryAnalyzer.Enums;
using LanmeNo.Revit.FramingExtensions4D.Classes.CNC.ExportConfig;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Rules;
using LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop;
using LanmeNo.Revit.InsertExtensions.Insertion;
using LanmeNo.Revit.InsertExtensions.Model;
using LanmeNo.Utilities.Extensions;
using System;
using System.Collections.Generic;
using System.Linq;
using LanmeNo.CollectionExtensions;
using LanmeNo.ElementExtentions;
using Config = LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;

namespace LanmeNo.CncWood.Service.Frame.CncFrameAnalysis
{
    public class SecondaryFrameNailing
    {
        /// <summary>
        /// Used only to give the Revit document to the details layouter.
        /// </summary>
        private readonly DocumentContainer _docH;

        private SecondaryFrameNailing(DocumentContainer docH)
        {
            this._docH = docH;
        }

        /// <summary>
        /// The constructor is private, so this factory is the only way to get an instance.
        /// </summary>
        public static SecondaryFrameNailing Create(DocumentContainer docH)
        {
            return new SecondaryFrameNailing(docH);
        }

        public IParsedHost Nail(IParsedHost parsedFrame)
        {
            // Virtual layers from the compound structure are excluded, so only real secondary
            // framing layers are nailed.
            var secondaryFramingLayers = parsedFrame.ParsedLayers.FindAll(delegate(IParsedLayer layer)
            {
                return !layer.IsVirtualByCompoundLayerStructureInfo && layer.GetFramesConfigType() == Config.ConfigurationType.SecondaryFrame;
            });
            if (secondaryFramingLayers.IsNotEmpty())
            {
                // This can be null at any level of the config chain; that case returns the frame
                // unchanged below.
                var secondaryFramingConfurations = parsedFrame.Frame.FrameAnalyzerConfig.AdvancedConfig?.SecondaryFramingConfig?.Configurations;
                // The main layer must be flagged main and hold at least one parsed beam, because
                // its studs are the targets the nails must hit.
                var mainLayer = parsedFrame.ParsedLayers.Find((IParsedLayer layer) => layer.FirstLayer().IsMain && layer.GetLayerParsedElements().Any((IParsedElement x) => x is IParsedBeam));
                if (mainLayer == null)
                {
                    return parsedFrame;
                }
                if (secondaryFramingConfurations == null || secondaryFramingConfurations.Count == 0)
                {
                    return parsedFrame;
                }
                foreach (var layer in secondaryFramingLayers)
                {
                    if (layer is ParsedFaramingLayer framingLayer && framingLayer.ParsedBeams.IsNotEmpty())
                    {
                        // Configurations are matched to layers by position from the core. An index
                        // past the end reuses the last entry: with two configurations and an index
                        // of 3, the index becomes 1.
                        int idealIndexInVariations = layer.GetLayerIndexByTypeFromCore();
                        if (idealIndexInVariations > secondaryFramingConfurations.Count - 1)
                        {
                            idealIndexInVariations = secondaryFramingConfurations.Count - 1;
                        }
                        var config = secondaryFramingConfurations[idealIndexInVariations];
                        if (config.FramingNailSettings.Perform)
                        {
                            // Only main-layer elements that pass the configuration's stud filter
                            // count as nail targets.
                            var studs = (from x in mainLayer.GetLayerParsedElements() where config.StudsFilter.Filter.Belongs(x.E) select x).ToList();
                            if (studs.IsNotEmpty())
                            {
                                // The studs are merged into one solid so that each nail ray needs
                                // only one clip test.
                                var mainSolid = studs.Select(x => x.E).ToList().GetSolids(false).Join();
                                // The layer is skipped if the studs give no solid, or if the main
                                // layer has no face with the same normal as the secondary layer's
                                // external side.
                                if (mainSolid != null && mainLayer.BP.FindPlaneByNormal(layer.ExternalFromCoreP.Normal, false) != null)
                                {
                                    // Beams with no parsed geometry, or rejected by the frame
                                    // filter, get no nailing.
                                    var parsedBeams = (from x in framingLayer.ParsedBeams
                                        where x.ParsedBeam != null && config.FrameFilter.Filter.Belongs(x.ParsedBeam.E)
                                        select x).Select((IParsedBeamWithCuts x) => x).ToList();
                                    if (parsedBeams.IsNotEmpty())
                                    {
                                        // One layouter serves every beam of this layer. Its start
                                        // offset, end offset and maximum spacing come from the
                                        // nail settings, and its own side offset is zero because
                                        // the side offset is applied to the curve instead.
                                        var layouter = new DetailsLayouter(null, new SDRule
                                        {
                                            XAxis = new XAxisSettings
                                            {
                                                LayoutDirection = LayoutDirection.StartEnd,
                                                LayoutRule = LayoutRule.MaximalSpacingIntegerEqual,
                                                StartOffset = config.FramingNailSettings.StartOffset,
                                                EndOffset = config.FramingNailSettings.EndOffset,
                                                SideOffset = 0.0,
                                                FixedMaximalDistance = config.FramingNailSettings.NailingSpacing
                                            }
                                        }, _docH.Doc, null, null);
                                        foreach (IParsedBeamWithCuts variable in parsedBeams)
                                        {
                                            // This is the beam face that faces the same way as the
                                            // layer's external side; the nailing line is drawn on
                                            // it.
                                            var potentialFrame = variable.ParsedBeam.BP.FindPlaneByNormal(layer.ExternalFromCoreP.Normal, false);
                                            // The beam's axis is flattened onto that face, so the
                                            // layout points lie on the surface the nails enter.
                                            var curve = potentialFrame.Project(variable.ParsedBeam.LC_by_Solids);
                                            // A non-zero side offset moves the line sideways
                                            // within the face, using the face normal as the
                                            // reference direction.
                                            if (!config.FramingNailSettings.SideOffset.IsDoubleEqual(0.0))
                                            {
                                                curve = curve.CreateOffset(config.FramingNailSettings.SideOffset, potentialFrame.Normal);
                                            }
                                            var layouts = layouter.GetDetailLayouts(curve as Line);
                                            foreach (DetailsLayout layout in layouts)
                                            {
                                                List<XYZ> resultingLocations = new List<XYZ>();
                                                foreach (PointDetailInsertion inserter in layout.LayoutPoints())
                                                {
                                                    // The end of the test ray lies 100 internal units
                                                    // from the layout point, toward the core, opposite
                                                    // the layer's external normal.
                                                    var grundLocation = inserter.LayoutLocation + layer.ExternalFromCoreP.Normal.Negate() * 100.0;
                                                    // A point is kept only if it is within the beam's
                                                    // side planes, with a small tolerance, and the ray
                                                    // from it toward the core passes through a stud.
                                                    // This drops nails that would miss the main framing.
                                                    if (variable.ParsedBeam.BP.IsPointInsideSidePlanes(inserter.LayoutLocation, true, 0.017) && SolidUtilities.ClipBySolid(mainSolid, inserter.LayoutLocation.NewLine(grundLocation, true)).IsNotEmpty())
                                                    {
                                                        resultingLocations.Add(inserter.LayoutLocation);
                                                    }
                                                }
                                                // A layout with no surviving points is skipped, so
                                                // no empty command list is produced.
                                                if (!resultingLocations.IsNotEmpty())
                                                {
                                                    continue;
                                                }
                                                // The commands are built from the beam, the nailing
                                                // face and the kept points.
                                                List<NailingLineCut> nailingCommands = NailingHelperUtils.GenerateNailingCommands(variable.ParsedBeam, potentialFrame, resultingLocations);
                                                if (nailingCommands.IsNotEmpty())
                                                {
                                                    // The Cuts list is created on first use so that
                                                    // existing cuts are kept and the new ones are
                                                    // appended.
                                                    if (variable.Cuts == null)
                                                    {
                                                        variable.Cuts = new List<ICut>();
                                                    }
                                                    // Each command is marked as a pierce cut and given
                                                    // the secondary layer's thickness and the configured
                                                    // nailing tool.
                                                    nailingCommands.ForEach(delegate(NailingLineCut c)
                                                    {
                                                        c.Type = CutType.PIERCE_CUT_T;
                                                    });
                                                    nailingCommands.ForEach(delegate(NailingLineCut c)
                                                    {
                                                        c.NailedThickness = layer.GetThickness();
                                                    });
                                                    nailingCommands.ForEach(delegate(NailingLineCut c)
                                                    {
                                                        c.ToolID = config.FramingNailSettings.NailingDeviceIndex;
                                                    });
                                                    variable.Cuts.AddRange(nailingCommands);
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            return parsedFrame;
        }
    }
}
