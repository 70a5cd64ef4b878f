/*
 * Models a framed host as a list of layers and drives per-layer CNC calculations, with small data
 * holders for laser outlines and lines. AnalyzeFrameStructure fills Layers from the parsed host,
 * main layer first, and then asks each non-virtual layer to analyze its members. The CNC methods
 * pick layers from Layers by designation or siding check and delegate the work to LayerM. They
 * only search Layers, which this code fills only in AnalyzeFrameStructure, so that call has to
 * come first. Progress text is pushed to ProgressUtilities for each layer processed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml.Serialization;
using Autodesk.Revit.DB;
using LanmeNo.CncWood.Service.Frame.CncFrameAnalysis;
using LanmeNo.Common.Filtering.Interfaces;
using LanmeNo.CompoundStructureExtensions;
using LanmeNo.ElementExtentions;
using LanmeNo.Geometry;
using LanmeNo.GeometryAnalyzer;
using LanmeNo.GeometryAnalyzer.ValueObjects;
using LanmeNo.Repository;
using LanmeNo.Revit.Extentions.Utilities;
using LanmeNo.Revit.FramingExtensions4D;
using LanmeNo.Revit.FramingExtensions4D.Classes.CNC.ExportConfig;
using LanmeNo.Revit.FramingExtensions4D.Classes.CNC.MarkingConfig;
using LanmeNo.Utilities;
using LanmeNo.CncWood.Service.Frame.LayeredFrame.Parsed;
using LanmeNo.CncWood.BuisnessLogic.Frame.LayeredFrame;
using LanmeNo.CncWood.BuisnessLogic.Frame.LayeredFrame.ExtensionMethods;

namespace LanmeNo.CncWood.Service.CncDataFormat
{
    #region Laser classes

    public class LaserOutlineCode
    {
        public string SpNumber { get; set; }
        public double Z { get; set; }
        /// <summary>
        /// Starts empty rather than null, so callers can add outlines without a null check.
        /// </summary>
        public List<LaserCode> Outlines { get; set; } = new List<LaserCode>();
    }

    public class LaserCode
    {
        public XYZ Sp { get; set; }
        public List<XYZ> FollowingPoints { get; set; } = new List<XYZ>();
        public List<int> ArcMidPointsAt { get; set; } = new List<int>();
        public double Radius { get; set; }
    }

    public class MemberPositionOutlineWithOtherLines
    {
        public List<MemberPositionOutline> MemberPositionOutlines { get; set; } = new List<MemberPositionOutline>();
        public List<List<Curve>> OtherLines { get; set; } = new List<List<Curve>>();
    }

    #endregion

    /// <summary>
    /// Wraps one parsed host; LayerM entries point back here through ParentHost and share the
    /// document holder.
    /// </summary>
    public class LayeredHostM
    {
        private readonly DocumentContainer _docHolder;
        public bool Rotated90Clockwise { get; set; }
        public IParsedHost FramedHost { get; set; }
        public List<Part> PartsAll { get; set; }
        /// <summary>
        /// Holds the main layer at position 0 with LayerIndex 0, followed by the other parsed
        /// layers in their parsed order.
        /// </summary>
        public List<LayerM> Layers = new List<LayerM>();
        public List<LaserOutlineCode> LaserOutlines { get; set; } = new List<LaserOutlineCode>();
        public List<LaserCode> LaserLines { get; set; } = new List<LaserCode>();

        public LayeredHostM(DocumentContainer docHolder, IParsedHost framedHost)
        {
            _docHolder = docHolder;
            FramedHost = framedHost;
        }

        #region Layers Analyzation

        /// <summary> Returns True if success (only worry about main Layer, other laye might contain no elements) </summary>
        public bool AnalyzeFrameStructure()
        {
            // ExtractLayersStructure returns true on every path, so with no parsed layers Layers
            // stays empty and AnalyzeLayers has nothing to do.
            if (ExtractLayersStructure())
            {
                AnalyzeLayers();
                return true;
            }
            return false;
        }

        /// <summary> Extracts main and sub layers </summary>
        private bool ExtractLayersStructure()
        {
            if (!FramedHost.ParsedLayers.IsNullOrEmptyIList())
            {
                // Main layer
                IParsedLayer mainLayer = FramedHost.ParsedLayers.Find(x => x.GetLayers().Any(l => l.IsMain && !l.LayerMainElements.IsNullOrEmptyIList()));
                if (mainLayer == null)
                {
                    mainLayer = FramedHost.ParsedLayers.Find(x => x.GetLayers().Any(l => l.IsMain && !l.ExcludedLayerElements.IsNullOrEmptyIList()));
                    if (mainLayer == null)
                    {
                        mainLayer = FramedHost.ParsedLayers.Find(x => x.GetLayers().Any(l => l.IsMain && !l.LayerPartsWithExcluded.IsNullOrEmptyIList()));
                    }
                }
                // Added even when no main layer was found, in which case its ParsedHostLayer is
                // null and AnalyzeLayers and the CNC lookups pass over it.
                Layers.Add(new LayerM() { ParsedHostLayer = mainLayer, ParentHost = this, LayerIndex = 0, DocH = _docHolder });
                
                for (int i = 0; i < FramedHost.ParsedLayers.Count; i++)
                {
                    // Skips the parsed layer already used as the main layer, matched by
                    // LayerIndex.
                    if (mainLayer == null || FramedHost.ParsedLayers[i] == null || mainLayer.LayerIndex != FramedHost.ParsedLayers[i].LayerIndex)
                    {
                        // Layers that themselves contain a main sub-layer with elements are also
                        // left out; the rest keep their parsed LayerIndex.
                        if (!FramedHost.ParsedLayers[i].GetLayers().Any(x => x.IsMain && !x.LayerElements.IsNullOrEmptyIList()))
                        {
                            LayerM layer = new LayerM() { ParsedHostLayer = FramedHost.ParsedLayers[i], ParentHost = this, LayerIndex = FramedHost.ParsedLayers[i].LayerIndex, DocH = _docHolder };
                            this.Layers.Add(layer);
                        }
                    }
                    
                }
            }
            return true;
        }

        private void AnalyzeLayers()
        {
            if (!Layers.IsNullOrEmptyIList())
            {
                foreach (LayerM layer in Layers)
                {
                    // Virtual layers from the compound structure info are kept in Layers but are
                    // not analyzed; siding nailing later uses them only for nailing-free zones.
                    if (layer != null && layer.ParsedHostLayer != null && !layer.ParsedHostLayer.IsVirtualByCompoundLayerStructureInfo)
                    {
                        layer.AnalyzeMembers();
                    }
                }
            }
        }

        #endregion

        #region CNC Functionalities
        
        internal void CalculateNailingCurvesForSheathings() 
        {
            // Non-virtual layers whose first sub-layer is Sheathing or Panel; the progress label
            // gets a 1-based position and the total.
            List<LayerM> nailableLayers = Layers.FindAll(x => x?.ParsedHostLayer != null && !x.ParsedHostLayer.IsVirtualByCompoundLayerStructureInfo && (x.ParsedHostLayer.FirstLayer().LayerDesignation == LayerDesignationType.Sheathing || x.ParsedHostLayer.FirstLayer().LayerDesignation == LayerDesignationType.Panel));

            if (!nailableLayers.IsNullOrEmptyIList())
            {
                for (int i = 0; i < nailableLayers.Count; i++)
                {
                    ProgressUtilities.SetComment(string.Format(Ac.Mui.Localization.GetString("labelCalculatingNailingLines"), i + 1, nailableLayers.Count), false);
                    nailableLayers[i].CalculateNailCurves();
                }
            }
        }
        
        internal void CalculateNailsForSidings(List<IFilter<Element>> sidingElementsFiltering, List<IFilter<Element>> nailerElementsFiltering, List<SidingNailingConfig> layoutSettings) 
        {
            List<LayerM> sidingLayers = Layers.FindAll(x => x.ParsedHostLayer != null && !x.ParsedHostLayer.IsVirtualByCompoundLayerStructureInfo && x.ParsedHostLayer.FirstLayer().IsSidingLayer());

            if (!sidingLayers.IsNullOrEmptyIList())
            {
                // Uses the setting at the layer's own position while one exists, otherwise keeps
                // the last valid one. With 3 siding layers and 2 settings, layers use settings 0,
                // 1, 1.
                int settingsCodeIndex = 0;
                for (int i = 0; i < sidingLayers.Count; i++) 
                {
                    // The two filter lists are indexed with the same settingsCodeIndex, so they
                    // are read position by position alongside layoutSettings.
                    if (i < layoutSettings.Count)
                    {
                        settingsCodeIndex = i;
                    }

                    ProgressUtilities.SetComment(string.Format(Ac.Mui.Localization.GetString("labelCalculatingSidingFasteners"), i + 1, sidingLayers.Count), false);
                    try
                    {
                        List<BoundingPlanes> nailingFreeZones = new List<BoundingPlanes>();
                        // The layer just above the siding layer (LayerIndex + 1) counts only if it
                        // is virtual, and its nailing-free zones are passed in. If there is none,
                        // the list stays empty.
                        LayerM offsetNailingLayer = Layers.Find(x => x.LayerIndex == sidingLayers[i].LayerIndex + 1 && x.IsVirtualLayer);
                        if (offsetNailingLayer != null)
                        {
                            nailingFreeZones = GetNailingFreeZones(offsetNailingLayer);
                        }

                        sidingLayers[i].CalculateNailsForSidings(sidingElementsFiltering[settingsCodeIndex], nailerElementsFiltering[settingsCodeIndex], layoutSettings[settingsCodeIndex].LayoutSetting, nailingFreeZones);
                        // Set only after the calculation succeeds, because an exception skips this
                        // line.
                        sidingLayers[i].SidingNalingConfig = layoutSettings[settingsCodeIndex];
                    }
                    catch { }
                }
            }
        }

        internal void CalculateStudPositionMarkingsForTopAndBottomStuds(MarkingConfigVM markingConfig)
        {
            // Takes the first non-virtual layer marked MainFrame. If none exists, the call below
            // does nothing.
            LayerM mainFrame = Layers.Find(x => x?.ParsedHostLayer != null && !x.ParsedHostLayer.IsVirtualByCompoundLayerStructureInfo && x.ParsedHostLayer.FirstLayer().LayerDesignation == LayerDesignationType.MainFrame);

            mainFrame?.CalculateStudPositionMarkingsForTopAndBottomStuds(markingConfig);
        }

        internal void ExtractOpeningsFramesForMainFrame()
        {
            // Same MainFrame lookup as the stud markings, so both act on the same layer.
            LayerM mainFrame = Layers.Find(x => x?.ParsedHostLayer != null && !x.ParsedHostLayer.IsVirtualByCompoundLayerStructureInfo && x.ParsedHostLayer.FirstLayer().LayerDesignation == LayerDesignationType.MainFrame);

            mainFrame?.ExtractOpeningsFrames();
        }

        #endregion


        #region Helper Methods

        /// <summary>
        /// Returns an empty list instead of null when the layer or its parsed layer is null, when
        /// the parsed call returns null, or when it throws.
        /// </summary>
        internal static List<BoundingPlanes> GetNailingFreeZones(LayerM virtualLayer) 
        {
            try
            {
                // Zones are computed against the virtual layer's own ParentBP.
                return virtualLayer?.ParsedHostLayer?.GetNailingFreeZones(virtualLayer.ParentBP) ?? new List<BoundingPlanes>();
            }
            catch 
            { }

            return new List<BoundingPlanes>();
        }

        #endregion
        
    }
}
