/*
 * Wraps one or more FrameLayerM analysis layers that form a single exported layer, and answers
 * geometry, material and naming queries from them. The plane properties read only the first
 * wrapped layer. Configuration type, layer type and exterior side are decided by a majority vote
 * across all wrapped layers. SetLayers must run before any query, and the subclasses' Create
 * factories call it. Callers assign the bounding planes, boundary points, cuts and outlines
 * afterwards.
 */
using Autodesk.Revit.DB;
using LanmeNo.CncWood.BuisnessLogic.Frame.CncFrameAnalysis.Implementations.NailingLines;
using LanmeNo.CncWood.Service.Frame.CncFrameAnalysis;
using LanmeNo.CollectionExtensions;
using LanmeNo.ElementUtils;
using LanmeNo.Geometry;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
using LanmeNo.GeometryAnalyzer.Models;
using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;
using LanmeNo.GeometryAnalyzer.GeometryParsers.BrickParsers;
using LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes;
using LanmeNo.GeometryAnalyzer.GeometryParsers.PartParsers;
using LanmeNo.GeometryAnalyzer.ValueObjects;
using System.Collections.Generic;
using System.Linq;

namespace LanmeNo.CncWood.Service.Frame.LayeredFrame.Parsed
{
    /// <summary>
    /// Базовый парсед слой
    /// </summary>
    public abstract class ParsedLayerBase : IParsedLayer
    {
        /// <summary>
        /// Assigned only through SetLayers; most members treat a null list as having no data, but
        /// the core-plane properties index it directly.
        /// </summary>
        private protected List<FrameLayerM> _layers;
        private List<MemberPositionOutline> _memberPositionOutlines;

        /// <summary>
        /// A fresh GUID string per instance, so two objects built from the same layers still get
        /// distinct ids.
        /// </summary>
        public string Uid { get; } = System.Guid.NewGuid().ToString();
        public double XOffsetForJoining { get; set; }
        /// <summary>
        /// -1 means no index has been assigned.
        /// </summary>
        public int LayerIndex { get; set; } = -1;
        /// <summary>
        /// Reads the first wrapped layer without a null or empty check, so it needs SetLayers with
        /// at least one layer.
        /// </summary>
        public Plane ExternalFromCoreP => _layers[0].ExternalFromCoreP;
        public Plane InternalFromCoreP => _layers[0].InternalFromCoreP;
        public Plane CurvesParsingPlane => _layers[0].CurvesParsingPlane;
        /// <summary>
        /// Null when no layers were set, unlike the core-plane properties above.
        /// </summary>
        public Plane PI => _layers?[0].PI;
        public Plane PE => _layers?[0].PE;
        /// <summary>
        /// BoundingL and BoundingH are derived from these planes, so it must be assigned before
        /// either is read.
        /// </summary>
        public BoundingPlanes BP { get; set; }

        public double BoundingL
        {
            // Projects the left plane's origin onto the right plane and measures to that point,
            // which is the perpendicular distance from that origin to the right plane; e.g. a left
            // origin at x=0 and a right plane at x=3 with its normal along x give 3.
            get { return BP.Left.Origin.DistanceTo(BP.Right.PointProjectionOnPlane(BP.Left.Origin)); }
            // The length is always derived from BP, so assigning it throws NotSupportedException.
            set { throw new System.NotSupportedException(); }
        }
        public double BoundingH
        {
            // Same measurement vertically: the bottom plane's origin against its projection onto
            // the top plane.
            get { return BP.Bottom.Origin.DistanceTo(BP.Top.PointProjectionOnPlane(BP.Bottom.Origin)); }
            set { throw new System.NotSupportedException(); }
        }
        public BoundaryPointsByFrame InternalBoundaryPoints { get; set; }
        public BoundaryPointsByFrame ExternalBoundaryPoints { get; set; }
        public ProfileByVectors ProfileContour { get; set; }

        public bool IsVirtual { get; set; }

        public List<ICut> HostedCuts { get; set; } = new();

        public bool IsVirtualByCompoundLayerStructureInfo
        {
            get
            {
                // True if any wrapped layer reports it; a null list or any exception while reading
                // gives false.
                try
                {
                    return _layers?.Any(l => l.IsVirtualByCompoundLayerStructureInfo) ?? false;
                }
                catch { }
                return false;
            }
        }

        /// <summary>
        /// Follows the first wrapped layer only; false when no layers are set.
        /// </summary>
        public bool ExportFlipped => _layers?[0].ExportFlipped ?? false;

        public List<IParsedElement> Sills { get; set; }
        public List<IParsedElement> LayerFreeNailingZoneElements { get; set; }

        /// <summary>
        /// Majority vote: groups the layers by configuration type and takes the largest group.
        /// GroupBy keeps first-appearance order and OrderByDescending is stable, so a tie goes to
        /// the type seen first; e.g. [A, B, B] gives B and [A, B] gives A. Returns Empty when there
        /// are no layers.
        /// </summary>
        public ConfigurationType GetFramesConfigType()
        {
            if (_layers.IsNotEmpty())
            {
                var layer = _layers
                    .GroupBy(x => x.FramesConfigType)
                    .OrderByDescending(x => x.Count())
                    .FirstOrDefault();
                return layer?.FirstOrDefault()?.FramesConfigType ?? ConfigurationType.NONE;
            }
            return ConfigurationType.NONE;
        }

        /// <summary>
        /// Same majority vote as GetFramesConfigType, over the layer type from configuration, with
        /// Undefined when there are no layers.
        /// </summary>
        public FrameLayerType GetLayerTypeFromConfig()
        {
            if (_layers.IsNotEmpty())
            {
                var layer = _layers
                    .GroupBy(x => x.LayerTypeFromConfig)
                    .OrderByDescending(x => x.Count())
                    .FirstOrDefault();
                return layer?.FirstOrDefault()?.LayerTypeFromConfig ?? FrameLayerType.Undefined;
            }
            return FrameLayerType.Undefined;
        }

        /// <summary>
        /// Returns the answer of the first wrapped layer whose map is keyed by the element's
        /// UniqueId; Invalid when no layer knows the element.
        /// </summary>
        public ComponentType GetBeamComponentTypesByFrameConfig(Element e)
        {
            if (_layers.IsNotEmpty())
            {
                foreach (FrameLayerM lyr in _layers)
                {
                    if (lyr.BeamComponentTypesByFrameConfig.ContainsKey(e?.UniqueId))
                    {
                        return lyr.GetBeamComponentTypesByFrameConfig(e);
                    }
                }
            }
            return ComponentType.Invalid;
        }

        public double GetThickness()
        {
            // Largest thickness among the wrapped layers, e.g. 0.05 and 0.12 give 0.12; a null
            // list gives 0, while an empty list makes Max throw InvalidOperationException.
            return _layers?.Select(l => l.Thickness).ToList().Max() ?? 0;
        }

        public IParsedLayer SetLayers(IEnumerable<FrameLayerM> layers)
        {
            // ToList copies the sequence, so later changes to the caller's collection do not reach
            // this layer; returning this lets the Create factories chain the call.
            _layers = layers.ToList();
            return this;
        }

        public List<FrameLayerM> GetLayers() => _layers;

        /// <summary>
        /// Метод получения первого/основного слоя объекта helpers.Utils.FrameUtility.FrameLayer
        /// </summary>
        /// <returns>Первый/основной слой</returns>
        public FrameLayerM FirstLayer()
        {
            // Null when the list is empty; GetLayerName then fails on the null and returns
            // "Unknown Layer".
            return _layers.IsEmpty() ? null : _layers[0];
        }

        public Material GetLayerMaterial()
        {
            // Material of the first wrapped layer that has one; null when none does or no layers
            // are set.
            return _layers?.Find(layer => layer.GetLayerMaterial() != null)?.GetLayerMaterial();
        }

        public MaterialFunctionAssignment GetLayerFunction()
        {
            // Function of the first wrapped layer with a nonzero value, otherwise 0.
            return _layers?.Find(layer => layer.GetLayerFunction() != 0)?.GetLayerFunction() ?? 0;
        }

        /// <summary>
        /// Same majority vote as GetFramesConfigType; a tie goes to the first layer's value, and
        /// false when there are no layers.
        /// </summary>
        public bool IsExteriorFromCore()
        {
            if (_layers.IsNotEmpty())
            {
                var layer = _layers
                    .GroupBy(x => x.IsExteriorFromCore)
                    .OrderByDescending(x => x.Count())
                    .FirstOrDefault();
                return layer?.FirstOrDefault()?.IsExteriorFromCore ?? false;
            }
            return false;
        }

        public LayerType GetLayerType()
        {
            // An exterior majority gives External; anything else gives Internal.
            return !IsExteriorFromCore() ? LayerType.Interior : LayerType.Exterior;
        }

        public List<Part> LayerParts()
        {
            // Flattens the parts of every wrapped layer into one new list, which is never null.
            return _layers?.Where(l => l.LayerParts.IsNotEmpty()).SelectMany(l => l.LayerParts).ToList() ?? new List<Part>();
        }

        /// <summary>
        /// Tries sources in order until one yields a name. First the first layer's designation (the
        /// initial one when initial is true), then the majority configuration type, then the
        /// majority layer type from configuration, then the material function's enum name, and
        /// finally "Layer {LayerIndex}". Any exception, such as having no layers, gives "Unknown
        /// Layer".
        /// </summary>
        public string GetLayerName(bool initial = false)
        {
            try
            {
                string layerName = "";
                // Designations without a case here leave the name empty and fall through to the
                // configuration checks.
                switch (initial ? FirstLayer().InitialLayerDesignation : FirstLayer().LayerDesignation)
                {
                    case LayerDesignationType.MainFrame:
                        layerName = "Main Frame";
                        break;
                    case LayerDesignationType.SecondaryFrame:
                        layerName = "Secondary Frame";
                        break;
                    case LayerDesignationType.NailersMarking:
                        layerName = "Marking of Nailers";
                        break;
                    case LayerDesignationType.HorizontalNailer:
                        layerName = "Horizontal Nailers";
                        break;
                    case LayerDesignationType.VerticalNailer:
                        layerName = "Vertical Nailers";
                        break;
                    case LayerDesignationType.HorizontalSiding:
                        layerName = "Horizontal Sidings";
                        break;
                    case LayerDesignationType.VerticalSiding:
                        layerName = "Vertical Sidings";
                        break;
                    case LayerDesignationType.Membrane:
                    layerName = "Membrane";
                        break;
                    case LayerDesignationType.Insulation:
                        layerName = "Insulation";
                        break;
                    case LayerDesignationType.Sheathing:
                    // Panel and Sheathing share one label, so the name does not tell them apart.
                    case LayerDesignationType.Panel:
                        layerName = "Sheathing";
                        break;
                }
                if (string.IsNullOrWhiteSpace(layerName))
                {
                    switch (GetFramesConfigType())
                    {
                        case ConfigurationType.SecondaryFrame:
                            layerName = "Secondary Frame";
                            break;
                        case ConfigurationType.Wood:
                            layerName = "Main Frame";
                            break;
                        case ConfigurationType.HorizontalNailer:
                            layerName = "Horizontal Nailers";
                            break;
                        case ConfigurationType.WoodNailer:
                            layerName = "Vertical Nailers";
                            break;
                        case ConfigurationType.Siding:
                            layerName = "Horizontal Sidings";
                            break;
                        case ConfigurationType.VerticalSiding:
                            layerName = "Vertical Sidings";
                            break;
                    }
                }
                if (string.IsNullOrWhiteSpace(layerName))
                {
                    // Only this fallback produces "Paneling"; Nailing maps to horizontal nailers.
                    switch (GetLayerTypeFromConfig())
                    {
                        case FrameLayerType.Sheathing:
                        case FrameLayerType.Sheeting2:
                            layerName = "Sheathing";
                            break;
                        case FrameLayerType.Paneling:
                            layerName = "Paneling";
                            break;
                        case FrameLayerType.SecondaryFrame:
                            layerName = "Secondary Frame";
                            break;
                        case FrameLayerType.MainFrame:
                            layerName = "Main Frame";
                            break;
                        case FrameLayerType.Nailing:
                            layerName = "Horizontal Nailers";
                            break;
                        case FrameLayerType.VerticalNailing:
                            layerName = "Vertical Nailers";
                            break;
                        case FrameLayerType.HorizontalSidings:
                            layerName = "Horizontal Sidings";
                            break;
                        case FrameLayerType.VerticalSidings:
                            layerName = "Vertical Sidings";
                            break;
                    }
                }
                if (string.IsNullOrWhiteSpace(layerName) && GetLayerFunction() != 0)
                {
                    layerName = GetLayerFunction().ToString();
                }
                if (string.IsNullOrWhiteSpace(layerName))
                {
                    // LayerIndex 2 gives "Layer 2"; an unassigned index gives "Layer -1".
                    layerName = $"Layer {LayerIndex}";
                }
                return layerName;
            }
            catch { }
            return "Unknown Layer";
        }

        public void SetMemberPositionOutlines(List<MemberPositionOutline> memberPositionOutlines)
        {
            // Keeps the caller's list itself, so the caller's later edits to it show up here.
            _memberPositionOutlines = memberPositionOutlines;
        }

        public void AddMemberPositionOutline(MemberPositionOutline memberPositionOutline)
        {
            if (_memberPositionOutlines == null)
            {
                _memberPositionOutlines = new List<MemberPositionOutline>();
            }
            _memberPositionOutlines.Add(memberPositionOutline);
        }

        /// <summary>
        /// Null if neither the setter nor the add method was called; ParsedLayerCombined overrides
        /// this to read from its framing layer.
        /// </summary>
        public virtual List<MemberPositionOutline> GetMemberPositionOutlines()
        {
            return _memberPositionOutlines;
        }
    }
}
