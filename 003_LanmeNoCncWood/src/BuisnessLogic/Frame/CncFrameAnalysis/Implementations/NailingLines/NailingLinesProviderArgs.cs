/*
 * Bundles what a nailing-lines provider works on: the parsed host, the paneling layer, the
 * sheathing config, an element filter and a rotated-beam predicate, all set by the constructor.
 * CurrentLayerConfig is not set there and has to be assigned afterwards, since NailingData copies
 * it into its Configuration.
 */
using LanmeNo.CncWood.Service.Frame.LayeredFrame.Parsed;
using LanmeNo.Revit.FramingExtensions4D.Classes.CNC.ExportConfig;
using LanmeNo.Common.Filtering.Interfaces;
using LanmeNo.Common.Filtering.Implementations;
using System;
using LanmeNo.Revit.FramingExtensions4D.Classes.Parts.PartAnalysis.PartAndFrame;
using Autodesk.Revit.DB;

namespace LanmeNo.CncWood.BuisnessLogic.Frame.CncFrameAnalysis.Implementations.NailingLines;

public class NailingLinesProviderArgs
{
    public IParsedHost Host { get; set; }

    public IParsedPanelingLayer Layer { get; set; }

    public SheatingNailingConfig Config { get; set; }

    public CurrentCncNailingConfiguration CurrentLayerConfig { get; set; }

    public Predicate<FamilyInstance> IsRotatedBeamPredicate { get; set; }

    /// <summary>
    /// Фильтрация генерируемых точек обшивки
    /// </summary>
    public IFilter<Element> NailingElementsFiltering { get; set; } = new EmptyFilter<Element>();

    public NailingLinesProviderArgs( IParsedHost host, IParsedPanelingLayer layer, SheatingNailingConfig config,
        IFilter<Element> nailingElementsFiltering, Predicate<FamilyInstance> isRotatedBeam )
    {
        Host = host;
        Layer = layer;
        Config = config;

        // Passing a null filter keeps the EmptyFilter default, so construction never leaves this
        // property null.
        if ( nailingElementsFiltering is not null ) NailingElementsFiltering = nailingElementsFiltering;

        IsRotatedBeamPredicate = isRotatedBeam;
    }
}
