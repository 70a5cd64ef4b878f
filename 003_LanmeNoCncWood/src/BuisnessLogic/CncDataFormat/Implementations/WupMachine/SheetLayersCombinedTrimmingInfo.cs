/*
 * Converts a sheet layer's trimming contours, grouped by trim category, into lists of
 * CurveAndLayers records, each pairing one trim curve with the layer and paneling layer it came
 * from. Convert(SheetLayerTrimmingCurve) is the entry point. For every category that holds curves,
 * it calls the private per-category Convert and stores the result in the matching property; the
 * other properties keep their initial empty lists. CurveAndLayers then answers two questions about
 * its layers: the cutting depth, taken from an explicit value or from the summed layer
 * thicknesses, and the flat list of sheets in its paneling layers.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using LanmeNo.CncWood.Service.CncDataFormat;
using LanmeNo.Revit.FramingExtensions4D.Classes.CNC.ExportConfig;
using LanmeNo.CncWood.ExporterConfiguration;
using LanmeNo.ElementUtils;
using LanmeNo.CncWood.Service.Frame.LayeredFrame.Parsed;
using LanmeNo.CncWood.Service.Frame.LayeredFrame;
using LanmeNo.Geometry.Extensions;
using LanmeNo.Utilities;
using LanmeNo.GeometryAnalyzer.GeometryParsers.PartParsers;
using LanmeNo.Utilities.Extensions;

namespace LanmeNo.CncWood.BuisnessLogic.CncDataFormat.Implementations.WupMachine
{
    public class SheetLayersCombinedTrimmingInfo
    {
        /// <summary>
        /// A fresh random identifier is assigned on construction, and the private setter keeps it
        /// fixed afterwards.
        /// </summary>
        public string GUID { get; private set; } = System.Guid.NewGuid().ToString();

        public ParsedLayerPaneling PanelingLayer { get; set; }

        public HostLayer Layer { get; set; }

        public LayerType LayerType { get; set; }

        public Autodesk.Revit.DB.Plane LayerPlane { get; set; }

        public FrameAnalyzerConfiguration Configuration { get; set; }

        public SheetingTrimmingConfig LayerConfiguration { get; set; }

        /// <summary>
        /// Only properties whose category has content are filled, so a second call overwrites those
        /// and leaves earlier values in the rest. The four side categories and Internal are tested
        /// on their first contour list alone. The three loop categories are converted if any of
        /// their lists is non-empty.
        /// </summary>
        public void Convert(SheetLayerTrimmingCurve layerTrimCurves)
        {
            if (!CollectionUtils.IsNullOrEmptyIList(layerTrimCurves.ContourCurves[TrimCategoryEnum.LeftSide][0]))
            {
                LeftSidesCurves = Convert(TrimCategoryEnum.LeftSide, layerTrimCurves);
            }
            if (!CollectionUtils.IsNullOrEmptyIList(layerTrimCurves.ContourCurves[TrimCategoryEnum.RightSide][0]))
            {
                RightSidesCurves = Convert(TrimCategoryEnum.RightSide, layerTrimCurves);
            }

            if (!CollectionUtils.IsNullOrEmptyIList(layerTrimCurves.ContourCurves[TrimCategoryEnum.BottomSide][0]))
            {
                BottomSideCurves = Convert(TrimCategoryEnum.BottomSide, layerTrimCurves);
            }

            if (!CollectionUtils.IsNullOrEmptyIList(layerTrimCurves.ContourCurves[TrimCategoryEnum.UpperSide][0]))
            {
                TopSideCurves = Convert(TrimCategoryEnum.UpperSide, layerTrimCurves);
            }
           
            if(layerTrimCurves.ContourCurves[TrimCategoryEnum.SideInnerLoop].Any(loop => !CollectionUtils.IsNullOrEmptyIList(loop)))
            {
                InnerSideLoopsCurves = Convert(TrimCategoryEnum.SideInnerLoop, layerTrimCurves);
            }

            if (layerTrimCurves.ContourCurves[TrimCategoryEnum.LoopsInside].Any(loop => !CollectionUtils.IsNullOrEmptyIList(loop)))
            {
                InnerLoopsCurves = Convert(TrimCategoryEnum.LoopsInside, layerTrimCurves);
            }
            if (layerTrimCurves.ContourCurves[TrimCategoryEnum.LoopsRound].Any(loop => !CollectionUtils.IsNullOrEmptyIList(loop)))
            {
                RoundLoopsCurves = Convert(TrimCategoryEnum.LoopsRound, layerTrimCurves);
            }
            if (!CollectionUtils.IsNullOrEmptyIList(layerTrimCurves.ContourCurves[TrimCategoryEnum.Internal][0]))
            {
                InternalCurves = Convert(TrimCategoryEnum.Internal, layerTrimCurves);
            }

        }

        /// <summary>
        /// Builds one inner list per non-empty contour list of the category, keeping both contour
        /// order and curve order. Empty or null contour lists are dropped rather than kept as empty
        /// entries. The layer and paneling layer come from the argument, not from this object's own
        /// Layer and PanelingLayer properties.
        /// </summary>
        private List<List<CurveAndLayers>> Convert(TrimCategoryEnum trimCurvesCat, SheetLayerTrimmingCurve layerTrimCurves)
        {

            List<List<CurveAndLayers>> list = new List<List<CurveAndLayers>>();

            try
            {
                var plane = layerTrimCurves.LayerPlane;
                foreach (var contourlist in layerTrimCurves.ContourCurves[trimCurvesCat])
                {
                    if (!CollectionUtils.IsNullOrEmptyIList(contourlist))
                    {
                        var cornerCurvesList = new List<CurveAndLayers>();
                        foreach (var curve in contourlist)
                        {
                            // Each curve gets its own record, so a contour of four curves yields
                            // four records, each listing the same single layer and paneling layer.
                            CurveAndLayers curveAndLayers = new CurveAndLayers();

                            curveAndLayers.Layers.Add(layerTrimCurves.Layer);
                            curveAndLayers.PanelingLayers.Add(layerTrimCurves.PanelingLayer);

                            curveAndLayers.TrimCurve = curve;

                            plane.Project(curve.Clone());

                            cornerCurvesList.Add(curveAndLayers);
                        }

                        if (!CollectionUtils.IsNullOrEmptyIList(cornerCurvesList))
                        {
                            list.Add(cornerCurvesList);
                        }
                    }
                }
            }
            catch (Exception)
            {
                throw;
            }
            return list;
        }

        /// <summary>
        /// These eight results start as empty lists, so callers can iterate them without null
        /// checks when a category had no curves.
        /// </summary>
        public List<List<CurveAndLayers>> BottomSideCurves { get; set; } = new List<List<CurveAndLayers>>();

        public List<List<CurveAndLayers>> TopSideCurves { get; set; } = new List<List<CurveAndLayers>>();

        public List<List<CurveAndLayers>> LeftSidesCurves { get; set; } = new List<List<CurveAndLayers>>();

        public List<List<CurveAndLayers>> RightSidesCurves { get; set; } = new List<List<CurveAndLayers>>();

        public List<List<CurveAndLayers>> InnerSideLoopsCurves { get; set; } = new List<List<CurveAndLayers>>();

        public List<List<CurveAndLayers>> InnerLoopsCurves { get; set; } = new List<List<CurveAndLayers>>();

        public List<List<CurveAndLayers>> RoundLoopsCurves { get; set; } = new List<List<CurveAndLayers>>();

        public List<List<CurveAndLayers>> InternalCurves { get; set; } = new List<List<CurveAndLayers>>();
        
    }


    /// <summary>
    /// Pairs a trim curve with the host layers and parsed layers it cuts through; each list can
    /// hold more than one layer.
    /// </summary>
    public class CurveAndLayers
    {
        private double _depth;
        public List<HostLayer> Layers { get; set; } = new List<HostLayer>();

        public List<IParsedLayer> PanelingLayers { get; set; } = new List<IParsedLayer>();
        public List<Curve> CombinedCurves { get; set; } = new List<Curve>();
        public Curve TrimCurve { get; set; }

        /// <summary>
        /// A non-zero stored depth wins. Otherwise the depth is the sum of the paneling layers'
        /// thicknesses; for example, layers of 12 and 15 give 27. Setting the depth to zero brings
        /// back the summed value.
        /// </summary>
        public double Depth
        {
            get
            {
                if (!this._depth.IsDoubleEqual(0.0))
                    return this._depth;
                double depth = 0.0;
                foreach (IParsedLayer panelingLayer in this.PanelingLayers)
                    depth += panelingLayer.GetThickness();
                return depth;
            }
            set => this._depth = value;
        }

        /// <summary>
        /// Collects sheets only from paneling layers that are ParsedLayerPaneling with non-empty
        /// Sheets, in PanelingLayers order. Other layer kinds contribute nothing, and an empty list
        /// comes back when no layer qualifies.
        /// </summary>
        public List<IParsedSheat> GetAllSheats()
        {
            List<IParsedSheat> source = new List<IParsedSheat>();
            try
            {
                foreach (IParsedLayer panelingLayer in this.PanelingLayers)
                {
                    if (panelingLayer is ParsedLayerPaneling parsedLayerPaneling && !CollectionUtils.IsNullOrEmptyIList(parsedLayerPaneling.Sheets))
                        source.AddRange((IEnumerable<IParsedSheat>)parsedLayerPaneling.Sheets);
                }
            }
            catch (Exception)
            {
            }
            return source;
        }
    }
}
