/*
 * Holds one exportable piece of a framed layer, such as a beam, sheet, nailer, siding, module or
 * hanger, together with its size, corner points, indices and Revit links, and turns it into one
 * semicolon-terminated text record. A caller fills the dimensions, CornerPoints, TypeOfComponent,
 * Doc and ParentLayer, and may call the swap methods so that length, width and height line up with
 * the layer's planes. It then calls ToString with the exporter configuration. ToString picks a
 * field layout by TypeOfComponent and takes its leading token from ComponentTypeValue, whose
 * prefix depends on the configuration, the sign of the bottom-left Z and the parent layer's index.
 * Plate-like types report a material index in place of the plain index, derived lazily from the
 * type.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using LanmeNo.CncUtils;
using LanmeNo.Geometry.Extensions;
using LanmeNo.GeometryAnalyzer;
using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers;
using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;
using LanmeNo.GeometryAnalyzer.GeometryParsers.PartParsers;
using LanmeNo.GeometryAnalyzer.Models;
using LanmeNo.GeometryAnalyzer.ValueObjects;
using LanmeNo.Revit.UnitUtilities;
using LanmeNo.Utilities;
using LanmeNo.Utilities.Extensions;
using LanmeNo.CncWood.ExporterConfiguration;
using LanmeNo.CncWood.Service.Frame.LayeredFrame.Parsed;
using System.Collections.Generic;
using Ac.Mui;

namespace LanmeNo.CncWood.Service.CncDataFormat
{
    public class Component
    {
        public bool DummyObject;
        public HostLayer ParentLayer { get; set; }
        /// <summary>
        /// Starts as an empty BoundaryPointsByFrame, so the container itself is never null by
        /// default; every record and prefix below reads its points, BottomLeft above all.
        /// </summary>
        public BoundaryPointsByFrame CornerPoints { get; set; } = new BoundaryPointsByFrame();
        public Document Doc { get; set; }
        public IParsedBeamWithCuts ParsedBeamI { get; set; }
        public IParsedLayer ParsedSheetingLayer { get; set; }
        public IParsedSheat ParsedSheat { get; set; }
        /// <summary>
        /// Prefers the parsed beam when ParsedBeamI carries one and otherwise falls back to
        /// ParsedSheat through the cast, so the result is null only when neither source is set.
        /// </summary>
        public IParsedElement ParsedElement => ParsedBeamI?.ParsedBeam ?? (IParsedElement)ParsedSheat;
        private Element _componentElement;
        /// <summary>
        /// An element assigned here wins; otherwise the getter falls back to the parsed beam's E
        /// and then to ParsedSheat's E, and returns null when none exists. Assigning null brings
        /// the fallback back.
        /// </summary>
        public Element ComponentElement
        {
            set
            {
                _componentElement = value;
            }
            get
            {
                if (_componentElement != null)
                    return _componentElement;

                if (ParsedBeamI?.ParsedBeam?.E != null)
                    return ParsedBeamI?.ParsedBeam?.E;

                return ParsedSheat?.E;
            }
        }
        public bool IsExteriorFromCore { get; set; }
        /// <summary>
        /// All formatting, indexing and swapping in this class keys on TypeOfComponent below, not
        /// on this field.
        /// </summary>
        public ComponentType TypeOfComponentByFrame;
        /// <summary>
        /// Drives every switch in this class: the record layout in ToString, the prefix, the choice
        /// between MaterialIndex and index, the derived material index and which swap rule applies.
        /// </summary>
        public ComponentType TypeOfComponent;
        private double _lx;
        private double _by;
        private double _hz;
        /// <summary>
        /// Variant of ComponentTypeValue that needs no configuration: no layer index is appended
        /// and ExportInverted plays no part. EBT and ZN have no case here and fall through to the
        /// localized not-recognized text.
        /// </summary>
        public string ComponentTypeValueWithoutAnyIndex
        {
            get
            {
                switch (TypeOfComponent)
                {
                    case ComponentType.Invalid:
                        return Localization.GetString("globalCaptionNotRecognized", "Not recognized");

                    case ComponentType.BT4:
                        return "BT4";

                    case ComponentType.BT6:
                        return "BT6";

                    case ComponentType.BTn:
                        return "BTn";

                    case ComponentType.BottomPlate:
                        return "UG";

                    case ComponentType.TopPlate:
                        return "OG";

                    case ComponentType.VerticalStud:
                        return "QS";

                    case ComponentType.HorizontalStud:
                        return "LS";

                    case ComponentType.VerticalNailer:
                    case ComponentType.HorizontalNailer:
                    case ComponentType.VerticalSiding:
                    case ComponentType.HorizontalSiding:
                        // Sidings and nailers share one rule: SLA unless BottomLeft.Z counts as at
                        // or above zero by IsMoreOrEqual, which gives SLI. For example, Z = -0.2
                        // gives SLA and Z = 0 gives SLI.
                        var exportIndexValue = "SLA";

                        if (CornerPoints.BottomLeft.Z.IsMoreOrEqual(0))
                            exportIndexValue = "SLI";
                        return exportIndexValue;

                    case ComponentType.Sheathing:
                    case ComponentType.Panel:

                        // Same height test as sidings, with the PL prefix: below zero gives PLA,
                        // at or above zero gives PLI.
                        var exportIndex = "PLA";

                        if (CornerPoints.BottomLeft.Z.IsMoreOrEqual(0))
                            exportIndex = "PLI";

                        return exportIndex;

                    // Core panels get PLI with no height test, unlike sheathing and panels.
                    case ComponentType.CorePanel:
                        return $"PLI";

                    case ComponentType.Module:
                        return $"MODUL";
                    default:
                        return Localization.GetString("globalCaptionNotRecognized", "Not recognized");
                }
            }
        }
        /// <summary>
        /// Plate-like types (nailers, sidings, sheathing, core panels and panels) report
        /// MaterialIndex, which may be derived on first read; every other type reports the plain
        /// index property.
        /// </summary>
        public int ComponentIndexValue
        {
            get
            {
                switch (TypeOfComponent)
                {
                    case ComponentType.VerticalNailer:
                    case ComponentType.HorizontalNailer:
                    case ComponentType.VerticalSiding:
                    case ComponentType.HorizontalSiding:
                    case ComponentType.Sheathing:
                    case ComponentType.CorePanel:
                    case ComponentType.Panel:
                        return MaterialIndex; //Index is Material Index for Plates

                    default:
                        return index;
                }
            }
        }
        public double Length
        {
            get
            {
                return _lx;
            }
            set
            {
                _lx = value;
            }
        }
        public double Width
        {
            get
            {
                return _by;
            }
            set
            {
                _by = value;
            }
        }
        public double Height
        {
            get
            {
                return _hz;
            }
            set
            {
                _hz = value;
            }
        }

        public double AngleToNorth { get; set; }
        public int index { get; set; }

        private int _materialIndex;
        /// <summary>
        /// A stored value of 0 means unset: the first read derives a value from TypeOfComponent and
        /// caches it. The cached value does not follow later changes to TypeOfComponent. Setting 0
        /// again re-enables the derivation, and types that derive 0 are re-evaluated on every read.
        /// </summary>
        public int MaterialIndex
        {
            get
            {
                if (_materialIndex == 0)
                    _materialIndex = DefineMaterialIndexByHostLayerType();

                return _materialIndex;
            }
            set
            {
                _materialIndex = value;
            }
        }

        /// <summary>
        /// Nailers give 1, sidings 110, and sheathing, panels and core panels 100 whichever value
        /// IsExteriorFromCore holds; every other type gives 0, so for those MaterialIndex stays
        /// unset.
        /// </summary>
        private int DefineMaterialIndexByHostLayerType()
        {
            switch (TypeOfComponent)
            {
                case ComponentType.VerticalNailer:
                case ComponentType.HorizontalNailer:
                    return 1;

                case ComponentType.VerticalSiding:
                case ComponentType.HorizontalSiding:
                    return 110;

                case ComponentType.Sheathing:
                case ComponentType.Panel:
                case ComponentType.CorePanel:
                    return IsExteriorFromCore ? 100 : 100;

                default:
                    return 0;
            }
        }

        private string _name;
        /// <summary>
        /// Commas become dots on read, so a name cannot add fields to the comma-separated records
        /// that ToString builds; the stored value stays as assigned.
        /// </summary>
        public string Name
        {
            get
            {
                return _name?.Replace(',', '.');
            }
            set
            {
                _name = value;
            }
        }

        public string MarkingLabel { get; set; }

        /// <summary>
        /// Starts as an empty list; the setter replaces the list reference rather than copying
        /// items into it.
        /// </summary>
        private List<ComponentOperation> _operations = new List<ComponentOperation>();
        public List<ComponentOperation> Operations
        {
            get
            {
                return _operations;
            }
            set
            {
                _operations = value;
            }
        }

        public List<XYZ> PolygonPoints { get; set; }
        public List<XYZ> PolygonPointsCalulated { get; set; }
        public Element Part { get; set; }
        /// <summary>
        /// Starts at 3; CheckAndSwapWidthAndHeight sets it to 2 when it swaps width and height.
        /// </summary>
        public int AnnotationReferenceSide = 3;
        public double MarkingLabelOffset = 250;
        public bool Export = true;
        public List<Component> ConnectedCommponents = new List<Component>();

        /// <summary>
        /// Builds one record: the type token from ComponentTypeValue, a space, comma-separated
        /// fields, then ";". Length, Width and Height are written as stored, while coordinates go
        /// through the MyUnit conversion with Doc. For example, a VerticalStud with Length 2400,
        /// Width 60, Height 120, index 3 and Name "S1", whose conversions give 500, 0 and 0, falls
        /// to the last branch and yields "QS 2400,60,120,500,0,3,S1,0;".
        /// </summary>
        public string ToString(FrameAnalyzerConfiguration frameAnalyzerConfig)
        {
            if (TypeOfComponent == ComponentType.HorizontalSiding ||
                 TypeOfComponent == ComponentType.VerticalSiding)
            {
                // With PLx, sidings use the short layout: bottom-left X and Y only, then index,
                // name and bottom-left Z.
                if (frameAnalyzerConfig?.ExportConfig?.FrameElementsConfig?.ExportAdditionalLayersAs == AdditionalLayersType.PLx)
                {
                    return ComponentTypeValue(frameAnalyzerConfig) + " " +
                            Length + "," + Width + "," + Height + "," +
                            MyUnit.ConvertToMillimetersFromApiWithRounding(CornerPoints.BottomLeft.X, Doc) + "," +
                            MyUnit.ConvertToMillimetersFromApiWithRounding(CornerPoints.BottomLeft.Y, Doc) + "," +
                            ComponentIndexValue + "," + Name + "," +
                            MyUnit.ConvertToMillimetersFromApiWithRounding(CornerPoints.BottomLeft.Z, Doc) + ";";
                }
                else
                {
                    // Otherwise sidings list six points as X,Y pairs in this order: bottom-left,
                    // bottom-center, bottom-right, top-right, top-center, top-left, followed by
                    // index, name and bottom-left Z.
                    return ComponentTypeValue(frameAnalyzerConfig) + " " +
                            Length + "," + Width + "," + Height + "," +
                            MyUnit.ConvertToMillimetersFromApiWithRounding(CornerPoints.BottomLeft.X, Doc) + "," +
                            MyUnit.ConvertToMillimetersFromApiWithRounding(CornerPoints.BottomLeft.Y, Doc) + "," +
                            MyUnit.ConvertToMillimetersFromApiWithRounding(CornerPoints.BottomCenter.X, Doc) + "," +
                            MyUnit.ConvertToMillimetersFromApiWithRounding(CornerPoints.BottomCenter.Y, Doc) + "," +
                            MyUnit.ConvertToMillimetersFromApiWithRounding(CornerPoints.BottomRight.X, Doc) + "," +
                            MyUnit.ConvertToMillimetersFromApiWithRounding(CornerPoints.BottomRight.Y, Doc) + "," +
                            MyUnit.ConvertToMillimetersFromApiWithRounding(CornerPoints.TopRight.X, Doc) + "," +
                            MyUnit.ConvertToMillimetersFromApiWithRounding(CornerPoints.TopRight.Y, Doc) + "," +
                            MyUnit.ConvertToMillimetersFromApiWithRounding(CornerPoints.TopCenter.X, Doc) + "," +
                            MyUnit.ConvertToMillimetersFromApiWithRounding(CornerPoints.TopCenter.Y, Doc) + "," +
                            MyUnit.ConvertToMillimetersFromApiWithRounding(CornerPoints.TopLeft.X, Doc) + "," +
                            MyUnit.ConvertToMillimetersFromApiWithRounding(CornerPoints.TopLeft.Y, Doc) + "," +
                            ComponentIndexValue + "," + Name + "," +
                            MyUnit.ConvertToMillimetersFromApiWithRounding(CornerPoints.BottomLeft.Z, Doc) + ";";
                }
            }
            else if (TypeOfComponent == ComponentType.HorizontalNailer ||
               TypeOfComponent == ComponentType.VerticalNailer)
            {
                // Nailers take the short layout under PLxExceptSidings as well as PLx, so under
                // PLxExceptSidings nailers and sidings are written differently.
                if (frameAnalyzerConfig?.ExportConfig?.FrameElementsConfig?.ExportAdditionalLayersAs == AdditionalLayersType.PLx ||
                    frameAnalyzerConfig?.ExportConfig?.FrameElementsConfig?.ExportAdditionalLayersAs == AdditionalLayersType.PLxExceptSidings)
                {
                    return ComponentTypeValue(frameAnalyzerConfig) + " " +
                          Length + "," + Width + "," + Height + "," +
                          MyUnit.ConvertToMillimetersFromApiWithRounding(CornerPoints.BottomLeft.X, Doc) + "," +
                          MyUnit.ConvertToMillimetersFromApiWithRounding(CornerPoints.BottomLeft.Y, Doc) + "," +
                          ComponentIndexValue + "," + Name + "," +
                          MyUnit.ConvertToMillimetersFromApiWithRounding(CornerPoints.BottomLeft.Z, Doc) + ";";
                }
                else
                {
                    return ComponentTypeValue(frameAnalyzerConfig) + " " +
                          Length + "," + Width + "," + Height + "," +
                          MyUnit.ConvertToMillimetersFromApiWithRounding(CornerPoints.BottomLeft.X, Doc) + "," +
                          MyUnit.ConvertToMillimetersFromApiWithRounding(CornerPoints.BottomLeft.Y, Doc) + "," +
                          MyUnit.ConvertToMillimetersFromApiWithRounding(CornerPoints.BottomCenter.X, Doc) + "," +
                          MyUnit.ConvertToMillimetersFromApiWithRounding(CornerPoints.BottomCenter.Y, Doc) + "," +
                          MyUnit.ConvertToMillimetersFromApiWithRounding(CornerPoints.BottomRight.X, Doc) + "," +
                          MyUnit.ConvertToMillimetersFromApiWithRounding(CornerPoints.BottomRight.Y, Doc) + "," +
                          MyUnit.ConvertToMillimetersFromApiWithRounding(CornerPoints.TopRight.X, Doc) + "," +
                          MyUnit.ConvertToMillimetersFromApiWithRounding(CornerPoints.TopRight.Y, Doc) + "," +
                          MyUnit.ConvertToMillimetersFromApiWithRounding(CornerPoints.TopCenter.X, Doc) + "," +
                          MyUnit.ConvertToMillimetersFromApiWithRounding(CornerPoints.TopCenter.Y, Doc) + "," +
                          MyUnit.ConvertToMillimetersFromApiWithRounding(CornerPoints.TopLeft.X, Doc) + "," +
                          MyUnit.ConvertToMillimetersFromApiWithRounding(CornerPoints.TopLeft.Y, Doc) + "," +
                          ComponentIndexValue + "," + Name + "," +
                          MyUnit.ConvertToMillimetersFromApiWithRounding(CornerPoints.BottomLeft.Z, Doc) + ";";
                }
            }
            else if (TypeOfComponent == ComponentType.BT4)
            {
                // BT4 lists four corners, bottom-left, bottom-right, top-right and top-left,
                // leaving out both center points.
                return ComponentTypeValue(frameAnalyzerConfig) + " " +
                       Length + "," + Width + "," + Height + "," +
                       MyUnit.ConvertToMillimetersFromApiWithRounding(CornerPoints.BottomLeft.X, Doc) + "," +
                       MyUnit.ConvertToMillimetersFromApiWithRounding(CornerPoints.BottomLeft.Y, Doc) + "," +
                       MyUnit.ConvertToMillimetersFromApiWithRounding(CornerPoints.BottomRight.X, Doc) + "," +
                       MyUnit.ConvertToMillimetersFromApiWithRounding(CornerPoints.BottomRight.Y, Doc) + "," +
                       MyUnit.ConvertToMillimetersFromApiWithRounding(CornerPoints.TopRight.X, Doc) + "," +
                       MyUnit.ConvertToMillimetersFromApiWithRounding(CornerPoints.TopRight.Y, Doc) + "," +
                       MyUnit.ConvertToMillimetersFromApiWithRounding(CornerPoints.TopLeft.X, Doc) + "," +
                       MyUnit.ConvertToMillimetersFromApiWithRounding(CornerPoints.TopLeft.Y, Doc) + "," +
                       ComponentIndexValue + "," + Name + "," +
                       MyUnit.ConvertToMillimetersFromApiWithRounding(CornerPoints.BottomLeft.Z, Doc) + ";";
            }
            else if (TypeOfComponent == ComponentType.BT6)
            {
                // BT6 uses the same six-point order as the long siding and nailer layout.
                return ComponentTypeValue(frameAnalyzerConfig) + " " +
                      Length + "," + Width + "," + Height + "," +
                      MyUnit.ConvertToMillimetersFromApiWithRounding(CornerPoints.BottomLeft.X, Doc) + "," +
                      MyUnit.ConvertToMillimetersFromApiWithRounding(CornerPoints.BottomLeft.Y, Doc) + "," +
                      MyUnit.ConvertToMillimetersFromApiWithRounding(CornerPoints.BottomCenter.X, Doc) + "," +
                      MyUnit.ConvertToMillimetersFromApiWithRounding(CornerPoints.BottomCenter.Y, Doc) + "," +
                      MyUnit.ConvertToMillimetersFromApiWithRounding(CornerPoints.BottomRight.X, Doc) + "," +
                      MyUnit.ConvertToMillimetersFromApiWithRounding(CornerPoints.BottomRight.Y, Doc) + "," +
                      MyUnit.ConvertToMillimetersFromApiWithRounding(CornerPoints.TopRight.X, Doc) + "," +
                      MyUnit.ConvertToMillimetersFromApiWithRounding(CornerPoints.TopRight.Y, Doc) + "," +
                      MyUnit.ConvertToMillimetersFromApiWithRounding(CornerPoints.TopCenter.X, Doc) + "," +
                      MyUnit.ConvertToMillimetersFromApiWithRounding(CornerPoints.TopCenter.Y, Doc) + "," +
                      MyUnit.ConvertToMillimetersFromApiWithRounding(CornerPoints.TopLeft.X, Doc) + "," +
                      MyUnit.ConvertToMillimetersFromApiWithRounding(CornerPoints.TopLeft.Y, Doc) + "," +
                      ComponentIndexValue + "," + Name + "," +
                      MyUnit.ConvertToMillimetersFromApiWithRounding(CornerPoints.BottomLeft.Z, Doc) + ";";
            }
            else if (TypeOfComponent == ComponentType.BTn)
            {
                // BTn writes bottom-left X, Y and Z together after the sizes, and ends with the
                // type token repeated instead of the name.
                return ComponentTypeValue(frameAnalyzerConfig) + " " +
                      Length + "," + Width + "," + Height + "," +
                      MyUnit.ConvertToMillimetersFromApiWithRounding(CornerPoints.BottomLeft.X, Doc) + "," +
                      MyUnit.ConvertToMillimetersFromApiWithRounding(CornerPoints.BottomLeft.Y, Doc) + "," +
                      MyUnit.ConvertToMillimetersFromApiWithRounding(CornerPoints.BottomLeft.Z, Doc) + "," +
                      ComponentIndexValue + "," + ComponentTypeValue(frameAnalyzerConfig) + ";";
            }
            else if (TypeOfComponent == ComponentType.Module)
            {
                // Modules carry no index field: sizes, bottom-left X and Y, name, then bottom-left
                // Z.
                return ComponentTypeValue(frameAnalyzerConfig) + " " +
                        Length + "," + Width + "," + Height + "," +
                        MyUnit.ConvertToMillimetersFromApiWithRounding(CornerPoints.BottomLeft.X, Doc) + "," +
                        MyUnit.ConvertToMillimetersFromApiWithRounding(CornerPoints.BottomLeft.Y, Doc) + "," +
                        Name + "," +
                        MyUnit.ConvertToMillimetersFromApiWithRounding(CornerPoints.BottomLeft.Z, Doc) + ";";
            }
            else if (TypeOfComponent == ComponentType.StructuralConnectionHanger)
            {
                // Hangers write a TXT record with name, marking label, bottom-left X, Y, Z and the
                // AngleToNorth converted to degrees. Width and Height are appended only when both
                // are nonzero; if either equals 0 they are left out.
                if (Width.IsDoubleEqual(0) || Height.IsDoubleEqual(0))
                {
                    return $"TXT {Name},{MarkingLabel}," +
                          MyUnit.ConvertToMillimetersFromApiWithRounding(CornerPoints.BottomLeft.X, Doc) + "," +
                          MyUnit.ConvertToMillimetersFromApiWithRounding(CornerPoints.BottomLeft.Y, Doc) + "," +
                          MyUnit.ConvertToMillimetersFromApiWithRounding(CornerPoints.BottomLeft.Z, Doc) + "," +
                          MyUnit.ConvertToDecimalDegreesFromApiWithRounding(AngleToNorth, Doc, true, true) + ";";
                }
                else
                {
                    return $"TXT {Name},{MarkingLabel}," +
                          MyUnit.ConvertToMillimetersFromApiWithRounding(CornerPoints.BottomLeft.X, Doc) + "," +
                          MyUnit.ConvertToMillimetersFromApiWithRounding(CornerPoints.BottomLeft.Y, Doc) + "," +
                          MyUnit.ConvertToMillimetersFromApiWithRounding(CornerPoints.BottomLeft.Z, Doc) + "," +
                          MyUnit.ConvertToDecimalDegreesFromApiWithRounding(AngleToNorth, Doc, true, true) + "," +
                          Width + "," +
                          Height + ";";
                }
            }
            else if (TypeOfComponent == ComponentType.ZN)
            {
                // This branch puts the converted coordinates before the sizes and writes neither
                // index nor name.
                return ComponentTypeValue(frameAnalyzerConfig) + " " +
                       MyUnit.ConvertToMillimetersFromApiWithRounding(CornerPoints.BottomLeft.X, Doc) + "," +
                       MyUnit.ConvertToMillimetersFromApiWithRounding(CornerPoints.BottomLeft.Y, Doc) + "," +
                       MyUnit.ConvertToMillimetersFromApiWithRounding(CornerPoints.BottomLeft.Z, Doc) + "," +
                       Length + "," +
                       Width + "," +
                       Height + ";";
            }
            else
            {
                // Every remaining type, including plates, studs, sheathing, panels, core panels
                // and EBT, uses the short layout: sizes, bottom-left X and Y, index, name and
                // bottom-left Z.
                return ComponentTypeValue(frameAnalyzerConfig) + " " +
                        Length + "," + Width + "," + Height + "," +
                        MyUnit.ConvertToMillimetersFromApiWithRounding(CornerPoints.BottomLeft.X, Doc) + "," +
                        MyUnit.ConvertToMillimetersFromApiWithRounding(CornerPoints.BottomLeft.Y, Doc) + "," +
                        ComponentIndexValue + "," + Name + "," +
                        MyUnit.ConvertToMillimetersFromApiWithRounding(CornerPoints.BottomLeft.Z, Doc) + ";";
            }
        }

        /// <summary>
        /// Returns the leading token of a record. For layered types the prefix is chosen from the
        /// configuration and the sign of BottomLeft.Z, and ParentLayer.RecalculatedLayerIndex is
        /// appended. These cases read ExportInverted and ParentLayer directly, so the configuration
        /// chain and ParentLayer must be set for them.
        /// </summary>
        public string ComponentTypeValue(FrameAnalyzerConfiguration frameAnalyzerConfig)
        {
            switch (TypeOfComponent)
            {
                case ComponentType.Invalid:
                    return Localization.GetString("globalCaptionNotRecognized", "Not recognized");

                case ComponentType.BT4:
                    return "BT4";

                case ComponentType.BT6:
                    return "BT6";

                case ComponentType.BTn:
                    return "BTn";

                case ComponentType.EBT:
                    return "EBT";

                case ComponentType.BottomPlate:
                    return "UG";

                case ComponentType.TopPlate:
                    return "OG";

                case ComponentType.VerticalStud:
                    return "QS";

                case ComponentType.HorizontalStud:
                    return "LS";

                case ComponentType.VerticalSiding:
                case ComponentType.HorizontalSiding:

                    // Starts from SLA, or SLI when inverted. With PLx the PL pair replaces it; in
                    // both branches a BottomLeft.Z at or above zero flips to the other letter.
                    // Traced without inversion and with PLx: Z = -0.1 gives PLA, Z = 0 gives PLI.
                    var exportIndexValue = frameAnalyzerConfig.ExportConfig.FrameElementsConfig.ExportInverted ? "SLI" : "SLA";

                    if (frameAnalyzerConfig?.ExportConfig?.FrameElementsConfig?.ExportAdditionalLayersAs == AdditionalLayersType.PLx)
                    {
                        exportIndexValue = frameAnalyzerConfig.ExportConfig.FrameElementsConfig.ExportInverted ? "PLI" : "PLA";

                        if (CornerPoints.BottomLeft.Z.IsMoreOrEqual(0))
                            exportIndexValue = frameAnalyzerConfig.ExportConfig.FrameElementsConfig.ExportInverted ? "PLA" : "PLI";
                    }
                    else
                    {
                        if (CornerPoints.BottomLeft.Z.IsMoreOrEqual(0))
                            exportIndexValue = frameAnalyzerConfig.ExportConfig.FrameElementsConfig.ExportInverted ? "SLA" : "SLI";
                    }

                    // The layer index follows the prefix directly; for example, PLI with
                    // RecalculatedLayerIndex 2 becomes "PLI2".
                    return $"{exportIndexValue}{ParentLayer.RecalculatedLayerIndex}";
                case ComponentType.VerticalNailer:
                case ComponentType.HorizontalNailer:

                    var exportIndexValue1 = frameAnalyzerConfig.ExportConfig.FrameElementsConfig.ExportInverted ? "SLI" : "SLA";

                    // Same scheme as sidings, except that PLxExceptSidings also switches nailers
                    // to the PL prefix.
                    if (frameAnalyzerConfig?.ExportConfig?.FrameElementsConfig?.ExportAdditionalLayersAs == AdditionalLayersType.PLx ||
                        frameAnalyzerConfig?.ExportConfig?.FrameElementsConfig?.ExportAdditionalLayersAs == AdditionalLayersType.PLxExceptSidings)
                    {
                        exportIndexValue1 = frameAnalyzerConfig.ExportConfig.FrameElementsConfig.ExportInverted ? "PLI" : "PLA";

                        if (CornerPoints.BottomLeft.Z.IsMoreOrEqual(0))
                            exportIndexValue1 = frameAnalyzerConfig.ExportConfig.FrameElementsConfig.ExportInverted ? "PLA" : "PLI";
                    }
                    else
                    {
                        if (CornerPoints.BottomLeft.Z.IsMoreOrEqual(0))
                            exportIndexValue1 = frameAnalyzerConfig.ExportConfig.FrameElementsConfig.ExportInverted ? "SLA" : "SLI";
                    }

                    return $"{exportIndexValue1}{ParentLayer.RecalculatedLayerIndex}";

                case ComponentType.Sheathing:
                case ComponentType.Panel:

                    // Sheathing and panels always use the PL pair, with the same Z flip and
                    // inversion as above.
                    var exportIndex = frameAnalyzerConfig.ExportConfig.FrameElementsConfig.ExportInverted ? "PLI" : "PLA";

                    if (CornerPoints.BottomLeft.Z.IsMoreOrEqual(0))
                        exportIndex = frameAnalyzerConfig.ExportConfig.FrameElementsConfig.ExportInverted ? "PLA" : "PLI";

                    return $"{exportIndex}{ParentLayer.RecalculatedLayerIndex}";

                // Core panels get a fixed token and do not read ParentLayer or the configuration.
                case ComponentType.CorePanel:
                    return $"PLI0";

                // Only the layer index is appended to the fixed letters; no height test or
                // inversion applies.
                case ComponentType.ZN:
                    return $"ZN{ParentLayer.RecalculatedLayerIndex}";

                case ComponentType.Module:
                    return $"MODUL";
                default:
                    return Localization.GetString("globalCaptionNotRecognized", "Not recognized");
            }
        }

        /// <summary>
        /// When beamBackDir matches the layer plane's normal in either sense, Width and Height
        /// trade places and AnnotationReferenceSide becomes 2. Each matching call swaps again, so a
        /// second call with the same inputs undoes the first while the side stays 2. Returns
        /// whether a swap happened.
        /// </summary>
        public bool CheckAndSwapWidthAndHeight(XYZ beamBackDir, Plane layerPlane)
        {
            var swapped = false;

            if (beamBackDir.IsAlmostEqualTo(layerPlane.Normal) ||
                beamBackDir.IsAlmostEqualTo(layerPlane.Normal.Negate()))
            {
                var tempWidth = Width;
                Width = Height;
                Height = tempWidth;
                AnnotationReferenceSide = 2;
                swapped = true;
            }

            return swapped;
        }

        /// <summary>
        /// Chooses a rule by type: plates and studs compare the beam's BP back normal with the Back
        /// plane through CheckAndSwapWidthAndHeight. Nailers and sidings swap Length and Width when
        /// the beam's location line direction matches the Top or the Bottom normal. Any other type
        /// is left unchanged and returns false.
        /// </summary>
        internal bool SwapDimmensionsIfNeeded(BoundingPlanes boundingPlanes, IParsedBeam beamModel)
        {
            bool swapped = false;

            if (TypeOfComponent == ComponentType.BottomPlate ||
                TypeOfComponent == ComponentType.TopPlate ||
                TypeOfComponent == ComponentType.HorizontalStud ||
                TypeOfComponent == ComponentType.VerticalStud)
            {
                swapped = CheckAndSwapWidthAndHeight(beamModel.BP.Back.Normal, boundingPlanes.Back);
            }
            else if (TypeOfComponent == ComponentType.VerticalNailer ||
                    TypeOfComponent == ComponentType.HorizontalNailer)
            {
                // This branch swaps Length and Width rather than Width and Height, and leaves
                // AnnotationReferenceSide untouched.
                if (beamModel.LoctionLineDirection().IsAlmostEqualTo(boundingPlanes.Top.Normal) ||
                    beamModel.LoctionLineDirection().IsAlmostEqualTo(boundingPlanes.Bottom.Normal))
                {
                    var tempLenght = Length;
                    Length = Width;
                    Width = tempLenght;
                    swapped = true;
                }
            }
            else if (TypeOfComponent == ComponentType.VerticalSiding ||
                    TypeOfComponent == ComponentType.HorizontalSiding)
            {
                // Same test and swap as nailers, repeated for sidings.
                if (beamModel.LoctionLineDirection().IsAlmostEqualTo(boundingPlanes.Top.Normal) ||
                   beamModel.LoctionLineDirection().IsAlmostEqualTo(boundingPlanes.Bottom.Normal))
                {
                    var tempLenght = Length;
                    Length = Width;
                    Width = tempLenght;
                    swapped = true;
                }
            }

            return swapped;
        }



        /// <summary>
        /// Swaps Length and Width when the beam's BP left normal matches the Top plane under
        /// AreEqualInAnyDirection with tolerance 0.0001. Like the other swaps, a repeated matching
        /// call swaps back.
        /// </summary>
        internal bool SwapLenghtAndWidthIfNeededForEBT(BoundingPlanes boundingPlanes, IParsedBeam beamModel)
        {
            bool swapped = false;

            // If the comparison throws, the dimensions stay as they were and false is returned.
            try
            {
                if (beamModel.BP.Left.Normal.AreEqualInAnyDirection(boundingPlanes.Top, 0.0001))
                {
                    var tempLenght = Length;
                    Length = Width;
                    Width = tempLenght;
                    swapped = true;
                }
            }
            catch
            {

            }

            return swapped;
        }

    }
}
