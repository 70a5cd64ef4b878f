/*
 * Holds the trimming contours of one sheet layer, grouped by trim category, together with the
 * layer, its plane, its configuration and an identifier unique to each instance.
 */
using LanmeNo.CncWood.ExporterConfiguration;
using LanmeNo.CncWood.Service.CncDataFormat;
using LanmeNo.CncWood.Service.Frame.LayeredFrame.Parsed;
using LanmeNo.ElementUtils;
using LanmeNo.Revit.FramingExtensions4D.Classes.CNC.ExportConfig;
using LanmeNo.Utilities;
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;
using System.Linq;

namespace LanmeNo.CncWood.BuisnessLogic.CncDataFormat.Implementations.WupMachine
{
    public class SheetLayerTrimmingCurve
    {
        public LayerType LayerType { get; set; }
        public Plane LayerPlane { get; set; }
        public ParsedLayerPaneling PanelingLayer { get; set; }
        public HostLayer Layer { get; set; }

        /// <summary>
        /// A new GUID string is generated for each instance and cannot be set from outside the
        /// class.
        /// </summary>
        public string GUID { get; private set; } = Guid.NewGuid().ToString();
        public Dictionary<TrimCategoryEnum, List<List<Curve>>> ContourCurves { get; set; } = new Dictionary<TrimCategoryEnum, List<List<Curve>>>();
        /// <summary>
        /// True when every category holds no curve lists or only empty ones, so a freshly
        /// constructed instance counts as empty.
        /// </summary>
        public bool IsEmpty => ContourCurves.All(x => x.Value.IsNullOrEmptyIList() || x.Value.All(curves => curves.IsNullOrEmptyIList()));
        public FrameAnalyzerConfiguration LayerConfiguration { get; set; }

        /// <summary>
        /// Seeds eight categories so that key lookups succeed on a new instance; left, right, top,
        /// bottom and generic trims start with one empty curve list, while inner, plasterboard and
        /// modifier trims start with none.
        /// </summary>
        public SheetLayerTrimmingCurve()
        {
            ContourCurves.Add(TrimCategoryEnum.LeftTrim, new List<List<Curve>> { new List<Curve>() });
            ContourCurves.Add(TrimCategoryEnum.RightTrim, new List<List<Curve>> { new List<Curve>() });
            ContourCurves.Add(TrimCategoryEnum.TopTrim, new List<List<Curve>> { new List<Curve>() });
            ContourCurves.Add(TrimCategoryEnum.BottomTrim, new List<List<Curve>> { new List<Curve>() });
            ContourCurves.Add(TrimCategoryEnum.InnerTrim, new List<List<Curve>>());
            ContourCurves.Add(TrimCategoryEnum.PlasterboardTrim, new List<List<Curve>>());
            ContourCurves.Add(TrimCategoryEnum.ModifierTrim, new List<List<Curve>>());
            ContourCurves.Add(TrimCategoryEnum.GenericTrim, new List<List<Curve>> { new List<Curve>() });
        }


    }
}
