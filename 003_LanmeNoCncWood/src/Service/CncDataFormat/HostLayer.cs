/*
 * Describes one layer: its parsed source layer, components, machining operations, trim operations,
 * blocked area loops and the planes PI and PE. Both constructors are private, so instances come
 * only from the static factories. The layer classification is derived lazily: LayerType and
 * LayerTypeByConfig call DefineLayerType, which checks the material function first, then
 * FramesConfigType, then LayerTypeFromConfig. IsPanel, IsSheetingLayer, IsSidingLayer,
 * IsNailersLayer and GetLayerComment all read that result. DublicateMainInfo copies the
 * classification and operations onto a new layer built from the same parsed layer.
 */
using Ac.Mui;
using LanmeNo.CncWood.Service.Frame.LayeredFrame.Parsed;
using LanmeNo.CncWood.Utils;
using LanmeNo.Geometry;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
using LanmeNo.Utilities;
using Autodesk.Revit.DB;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace LanmeNo.CncWood.Service.CncDataFormat
{
    public class HostLayer
    {
        public bool IsExteriorFromCore { get; set; }
        /// <summary>
        /// Set from the parsed layer's LayerIndex by the parsed-layer constructor and used in the
        /// fallback caption "Layer N"; LayerIndex itself is not set there.
        /// </summary>
        public int RecalculatedLayerIndex { get; set; }
        public int LayerIndex { get; set; }

        /// <summary>
        /// Filled from the parsed layer on construction; DefineLayerType and GetLayerComment fall
        /// back to it when FramesConfigType gives no answer.
        /// </summary>
        public FrameLayerType LayerTypeFromConfig;

        /// <summary>
        /// True only for ConfigurationType.Wood. FramesConfigType starts as NONE, so a layer is not
        /// main until a caller assigns the configuration type.
        /// </summary>
        public bool IsMain => FramesConfigType == ConfigurationType.Wood;

        public IParsedLayer ParsedLayer { get; set; }
        public ConfigurationType FramesConfigType = ConfigurationType.NONE;
        public List<Component> Components { get; set; }
        private List<ComponentOperation> _operations = new List<ComponentOperation>();
        public List<ComponentOperation> Operations
        {
            get
            {
                // Assigning null is tolerated: the next read replaces it with an empty list, so
                // readers never receive null.
                if (_operations == null)
                {
                    _operations = new List<ComponentOperation>();
                }
                return _operations;
            }
            set { _operations = value; }
        }

        /// <summary>
        /// Trimming operations of siding and other layers, more infomation in <see cref="SidingTrimingOperations"/> class.
        /// </summary>
        public SidingTrimingOperations SidingsTrimOperations { get; set; } = new SidingTrimingOperations();


        private LayerDesignationType _hostLayerType;
        public LayerDesignationType LayerType
        {
            get
            {
                // Resolved on the first read and cached. If DefineLayerType yields Invalid,
                // nothing sticks and each later read calls it again. Assigning the property
                // bypasses the derivation entirely.
                if (_hostLayerType == LayerDesignationType.Invalid)
                {
                    _hostLayerType = DefineLayerType();
                }
                return _hostLayerType;
            }
            set { _hostLayerType = value; }
        }
        private LayerDesignationType _hostLayerTypeByConfig;
        public LayerDesignationType LayerTypeByConfig
        {
            get
            {
                if (_hostLayerTypeByConfig == LayerDesignationType.Invalid)
                {
                    // Passing true skips FramesConfigType, so this value reflects only the
                    // material function and LayerTypeFromConfig.
                    _hostLayerTypeByConfig = DefineLayerType(true);
                }
                return _hostLayerTypeByConfig;
            }
            set { _hostLayerTypeByConfig = value; }
        }
        public List<List<Curve>> BlockedAreasLoops { get; set; } = new List<List<Curve>>();


        /// <summary>
        /// Reports false when no parsed layer is attached, as with layers made by
        /// CreateByInternalPlane.
        /// </summary>
        public bool IsVirtualLayer => ParsedLayer?.IsVirtualByCompoundLayerStructureInfo ?? false;

        public Autodesk.Revit.DB.Plane PI { get; set; }
        public Autodesk.Revit.DB.Plane PE { get; set; }

        /// <summary>
        /// Forwards to ParsedLayer with no null check, so it needs a parsed layer; on a layer from
        /// CreateByInternalPlane both get and set throw NullReferenceException.
        /// </summary>
        public List<GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes.ICut> HostedCuts
        {
            get
            {
                return ParsedLayer.HostedCuts;
            }
            set
            {
                ParsedLayer.HostedCuts = value;
            }
        }

        /// <summary>
        /// Private, so layers are built only through CreateForParsedLayer, CreateByInternalPlane or
        /// CreateLayerWithPanelComponentByBoundingPlanes.
        /// </summary>
        HostLayer()
        {

        }

        HostLayer(IParsedLayer parsedLayer)
        {
            ParsedLayer = parsedLayer;
            // These calls read parsedLayer immediately, so a null argument throws here.
            IsExteriorFromCore = parsedLayer.IsExteriorFromCore();
            RecalculatedLayerIndex = parsedLayer.LayerIndex;
            LayerTypeFromConfig = parsedLayer.GetLayerTypeFromConfig();
        }

        public static HostLayer CreateForParsedLayer(IParsedLayer parsedLayer)
        {
            return new HostLayer(parsedLayer);
        }

        /// <summary>
        /// Produces a layer with only PI set: no parsed layer, no components, and FramesConfigType
        /// NONE.
        /// </summary>
        public static HostLayer CreateByInternalPlane(Plane plane)
        {
            HostLayer layer = new HostLayer()
            {
                PI = plane
            };
            return layer;
        }

        /// <summary>
        /// Lets a layer print as its display caption.
        /// </summary>
        public override string ToString()
        {
            return GetLayerComment();

        }

        /// <summary>
        /// Tries caption sources in priority order, each only if the previous ones left the text
        /// blank: special LayerType designations, then FramesConfigType, then LayerTypeFromConfig,
        /// then the material function name, then "Layer N". Any exception makes it return an empty
        /// string. Example: with FramesConfigType NONE and LayerTypeFromConfig Paneling it returns
        /// the Paneling caption; with nothing matched and RecalculatedLayerIndex 3 it returns
        /// "Layer 3".
        /// </summary>
        public string GetLayerComment()
        {
            try
            {
                string comment = "";
                // Reading LayerType here may run DefineLayerType.
                switch (LayerType)
                {
                    case LayerDesignationType.NailersMarking:
                        comment = Localization.GetString("globalCaptionMarkingOfNailers", "Marking of Nailers");
                        break;
                    case LayerDesignationType.RotatedPlatesNailing:
                        comment = Localization.GetString("globalCaptionRotatedPlatesNailing", "Rotated Plates Nailing");
                        break;
                    case LayerDesignationType.Mob2Optimization:
                        comment = Localization.GetString("globalCaptionMob2Optimization", "MOB2 Optimization");
                        break;
                    default:
                        break;
                }
                if (string.IsNullOrWhiteSpace(comment))
                {
                    switch (FramesConfigType)
                    {
                        case ConfigurationType.SecondaryFrame:
                            comment = Localization.GetString("globalCaptionSecondaryFrame", "Secondary Frame");
                            break;
                        case ConfigurationType.Wood:
                            comment = Localization.GetString("globalCaptionMainFrame", "Main Frame");
                            break;
                        case ConfigurationType.HorizontalNailer:
                            comment = Localization.GetString("globalCaptionHorizontalNailers", "Horizontal Nailers");
                            break;
                        case ConfigurationType.WoodNailer:
                            comment = Localization.GetString("globalCaptionVerticalNailers", "Vertical Nailers");
                            break;
                        case ConfigurationType.Siding:
                            comment = Localization.GetString("globalCaptionHorizontalSidings", "Horizontal Sidings");
                            break;
                        case ConfigurationType.VerticalSiding:
                            comment = Localization.GetString("globalCaptionVerticalSidings", "Vertical Sidings");
                            break;
                        default:
                            break;
                    }
                }

                if (string.IsNullOrWhiteSpace(comment))
                {
                    switch (LayerTypeFromConfig)
                    {
                        case FrameLayerType.Sheathing:
                        case FrameLayerType.MainSheathing:
                            comment = Localization.GetString("globalCaptionSheathing", "Sheathing");
                            break;
                        case FrameLayerType.Paneling:
                            comment = Localization.GetString("globalCaptionPaneling", "Paneling");
                            break;
                        case FrameLayerType.SecondaryFrame:
                            comment = Localization.GetString("globalCaptionSecondaryFrame", "Secondary Frame");
                            break;
                        case FrameLayerType.MainFrame:
                            comment = Localization.GetString("globalCaptionMainFrame", "Main Frame");
                            break;
                        case FrameLayerType.HorizontalNailers:
                            comment = Localization.GetString("globalCaptionHorizontalNailers", "Horizontal Nailers");
                            break;
                        case FrameLayerType.VerticalNailers:
                            comment = Localization.GetString("globalCaptionVerticalNailers", "Vertical Nailers");
                            break;
                        case FrameLayerType.HorizontalSiding:
                            comment = Localization.GetString("globalCaptionHorizontalSidings", "Horizontal Sidings");
                            break;
                        case FrameLayerType.VerticalSiding:
                            comment = Localization.GetString("globalCaptionVerticalSidings", "Vertical Sidings");
                            break;
                        default:
                            break;
                    }
                }

                // When the material function is anything but None, its enum member name becomes
                // the caption.
                if (string.IsNullOrWhiteSpace(comment) && ParsedLayer != null && ParsedLayer.GetLayerFunction() != MaterialFunctionAssignment.None)
                {
                    comment = ParsedLayer.GetLayerFunction() + "";
                }

                if (string.IsNullOrWhiteSpace(comment))
                {
                    comment = $"Layer {RecalculatedLayerIndex}";
                }

                return comment;
            }
            catch { }
            return "";
        }

        /// <summary>
        /// FramesConfigType is consulted before LayerTypeFromConfig unless onlyByConfig is true.
        /// Example: FramesConfigType Wood with LayerTypeFromConfig Sheathing returns MainFrame, but
        /// with onlyByConfig true it returns Sheathing.
        /// </summary>
        public LayerDesignationType DefineLayerType(bool onlyByConfig = false)
        {
            try
            {
                // Membrane takes precedence over every configuration. The surrounding try lets a
                // missing ParsedLayer or a failing call fall through to the configuration checks
                // instead of throwing.
                if (ParsedLayer.GetLayerFunction() == MaterialFunctionAssignment.Membrane)
                {
                    return LayerDesignationType.Membrane;
                }
            }
            catch { }

            if (!onlyByConfig)
            {
                switch (FramesConfigType)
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


            switch (LayerTypeFromConfig)
            {
                // Sheathing and MainSheathing both map to the same Sheathing designation.
                case FrameLayerType.Sheathing:
                case FrameLayerType.MainSheathing:
                    return LayerDesignationType.Sheathing;
                case FrameLayerType.Paneling:
                    return LayerDesignationType.Panel;
                case FrameLayerType.SecondaryFrame:
                    return LayerDesignationType.SecondaryFrame;
                case FrameLayerType.MainFrame:
                    return LayerDesignationType.MainFrame;
                case FrameLayerType.HorizontalNailers:
                    return LayerDesignationType.HorizontalNailer;
                case FrameLayerType.VerticalNailers:
                    return LayerDesignationType.VerticalNailer;
                case FrameLayerType.HorizontalSiding:
                    return LayerDesignationType.HorizontalSiding;
                case FrameLayerType.VerticalSiding:
                    return LayerDesignationType.VerticalSiding;
                default:
                    break;
            }
            // Invalid means nothing matched; the lazy LayerType getters treat it as not yet
            // resolved.
            return LayerDesignationType.Invalid;
        }

        /// <summary>
        /// Groups Panel with all framing, nailer and siding designations; Sheathing and Membrane
        /// count as not panel.
        /// </summary>
        public bool IsPanel()
        {
            LayerDesignationType type = LayerType;
            if (type == LayerDesignationType.Panel
              || type == LayerDesignationType.SecondaryFrame
              || type == LayerDesignationType.MainFrame
              || type == LayerDesignationType.HorizontalNailer
              || type == LayerDesignationType.VerticalNailer
              || type == LayerDesignationType.HorizontalSiding
              || type == LayerDesignationType.VerticalSiding)
            {
                return true;
            }
            return false;
        }

        public bool IsSheetingLayer()
        {
            LayerDesignationType type = LayerType;
            // When no designation can be derived, it falls back to the designation of
            // ParsedLayer.FirstLayer(), if a parsed layer exists.
            if (type == LayerDesignationType.Invalid)
            {
                if (ParsedLayer != null)
                {
                    type = ParsedLayer.FirstLayer().LayerDesignation;
                }
            }
            if (type == LayerDesignationType.Sheathing
                || type == LayerDesignationType.Panel)
            {
                return true;
            }
            return false;
        }

        public bool IsSidingLayer()
        {
            return LayerType == LayerDesignationType.HorizontalSiding || LayerType == LayerDesignationType.VerticalSiding;
        }

        public bool IsNailersLayer()
        {
            return LayerType == LayerDesignationType.VerticalNailer || LayerType == LayerDesignationType.HorizontalNailer;
        }

        /// <summary>
        /// Returns null when the bounding planes give no corner points on layerPlane. Otherwise it
        /// returns a layer with PI set to layerPlane and a single Panel component. It reads the
        /// first four points in the order bottom-left, top-left, top-right, bottom-right.
        /// </summary>
        public static HostLayer CreateLayerWithPanelComponentByBoundingPlanes(Document doc, GeometryAnalyzer.ValueObjects.BoundingPlanes BP, Plane layerPlane, string name, double lenght, double width, int componentIndex = 0, double layerThicness = 0, bool isExteriorFromCore = true)
        {
            HostLayer layer = null;
            List<XYZ> points = BP.GetCornerPointsOfPlanesIntersectingPlane(layerPlane);
            if (!points.IsNullOrEmptyIList())
            {
                //Create Component by BP points and layer.
                XYZ BL = points[0];
                XYZ TL = points[1];
                XYZ TR = points[2];
                XYZ BR = points[3];
                layer = CreateByInternalPlane(layerPlane);
                layer.Components = new List<Component>();
                Component mainLayerComponent = new Component();
                mainLayerComponent.Doc = doc;
                mainLayerComponent.TypeOfComponent = ComponentType.Panel;
                mainLayerComponent.Length = lenght;
                mainLayerComponent.Width = width;
                mainLayerComponent.Name = name;
                mainLayerComponent.Height = layerThicness;

                // Each corner is stored twice: the raw intersection point in the field ending with
                // P, and a copy recalculated against the Left, Bottom and Back planes of BP. The
                // centre points come from the two bottom and the two top corners and are stored
                // the same way.
                mainLayerComponent.CornerPoints.BLP = BL;
                mainLayerComponent.CornerPoints.BottomLeft = ModelParsingUtils.RecalculatePointByPlanes(BL, BP.Left, BP.Bottom, BP.Back);
                mainLayerComponent.CornerPoints.BRP = BR;
                mainLayerComponent.CornerPoints.BottomRight = ModelParsingUtils.RecalculatePointByPlanes(BR, BP.Left, BP.Bottom, BP.Back);
                XYZ BC = PointUtils.GetMiddlePoint(BL, BR);
                mainLayerComponent.CornerPoints.BCP = BC;
                mainLayerComponent.CornerPoints.BottomCenter = ModelParsingUtils.RecalculatePointByPlanes(BC, BP.Left, BP.Bottom, BP.Back);
                mainLayerComponent.CornerPoints.TLP = TL;
                mainLayerComponent.CornerPoints.TopLeft = ModelParsingUtils.RecalculatePointByPlanes(TL, BP.Left, BP.Bottom, BP.Back);
                mainLayerComponent.CornerPoints.TRP = TR;
                mainLayerComponent.CornerPoints.TopRight = ModelParsingUtils.RecalculatePointByPlanes(TR, BP.Left, BP.Bottom, BP.Back);
                XYZ TC = PointUtils.GetMiddlePoint(TL, TR);
                mainLayerComponent.CornerPoints.TCP = TC;
                mainLayerComponent.CornerPoints.TopCenter = ModelParsingUtils.RecalculatePointByPlanes(TC, BP.Left, BP.Bottom, BP.Back);

                mainLayerComponent.IsExteriorFromCore = isExteriorFromCore;
                mainLayerComponent.index = componentIndex;
                // Back-reference from the component to its layer; the layer also lists the
                // component in Components.
                mainLayerComponent.ParentLayer = layer;

                layer.Components.Add(mainLayerComponent);

            }

            return layer;
        }

        /// <summary>
        /// Builds a new layer from the same ParsedLayer, which must be non-null because the
        /// constructor reads it, then copies the classification, planes and operations. The
        /// operations list is new but holds the same ComponentOperation instances, so editing an
        /// operation affects both layers. Components, BlockedAreasLoops, LayerIndex and
        /// SidingsTrimOperations are not carried over.
        /// </summary>
        public HostLayer DublicateMainInfo()
        {

            HostLayer newLayer = CreateForParsedLayer(ParsedLayer);
            newLayer.LayerTypeFromConfig = LayerTypeFromConfig;
            newLayer.FramesConfigType = FramesConfigType;
            newLayer.IsExteriorFromCore = IsExteriorFromCore;
            newLayer.Operations = Operations?.Select(x => x).ToList();
            // Reading LayerType and LayerTypeByConfig resolves them on this layer first, so the
            // copy receives resolved values rather than deriving its own.
            newLayer.LayerType = LayerType;
            newLayer.LayerTypeByConfig = LayerTypeByConfig;
            newLayer.PI = PI;
            newLayer.PE = PE;
            return newLayer;
        }
    }
}
