/*
 * Builds the BoundingPlanes of one frame for CNC export, picking a method by the type of the
 * frame's host element: fixed world planes for views and, under one CncType, for family instances;
 * a beam parser for other family instances and direct shapes; the layer's elements for trusses;
 * and the chosen layer's members for other hosts. The frame's vectors are first adjusted for the
 * rotation settings. Flipped frames either hand the job to the flip provider or get reversed
 * vectors. Four corner points found where the planes cross a reference plane become BLP, TLP, TRP
 * and BRP.
 */
namespace LanmeNo.CncWood.Service.Frame.CncFrameAnalysis.Implementations.FrameBoudaryPlanesProviders
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows.Controls;

    using LanmeNo.ElementExtentions;
    using LanmeNo.ElementExtentions.StorageClasses.CNC.DataClasses;
    using LanmeNo.CncWood.ExporterConfiguration;
    using LanmeNo.Common.ValueProviders.Interfaces;
    using LanmeNo.Revit.Extentions;

    using Autodesk.Revit.DB;
    using Autodesk.Revit.DB.ExtensibleStorage;
    using Autodesk.Revit.DB.Structure;

    using LanmeNo.ElementUtils;
    using LanmeNo.Geometry;
    using LanmeNo.GeometryAnalyzer;
    using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers;
    using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Implementations.BoundingFaceParsers;
    using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Implementations;
    using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Implementations.PositionVectorsCalculators;
    using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;
    using LanmeNo.GeometryAnalyzer.ValueObjects;
    using LanmeNo.GeometryAnalyzer.Utils;

    using LanmeNo.Common;
    using LanmeNo.CollectionExtensions;
    using LanmeNo.Utilities;
    using LanmeNo.Revit.FramingExtensions4D;
    using LanmeNo.CncWood.Service.Frame.LayeredFrame;
    using LanmeNo.CncWood.Utils;
    using LanmeNo.Revit.FramingExtensions4D.Classes.CurtainWall;
    using LanmeNo.Revit.FramingExtensions4D.Classes.Profile;
    using LanmeNo.Geometry.Extensions;
    using LanmeNo.Geometry.Models;
    using LanmeNo.Revit.Extentions.InsertElements.ByCategory.RulesConfiguration;

    public class ParsedFrameBoundingPlanesProvider : IParsedFrameBoundingPlanesProvider
    {
        private DocumentContainer _docH;
        private FrameAnalyzerConfiguration _frameAnalyzerConfig;
        /// <summary>
        /// When true, Front and Back are moved along their own normals by half the difference
        /// between the frame's full thickness and the chosen layer's PI to PE distance.
        /// </summary>
        private bool _calculateThicnessByAllLAyers;
        /// <summary>
        /// Passed through to DefineBoundingPlanesByMainFrame and read nowhere else here.
        /// </summary>
        private bool _correctFrontAndBackDirections;

        private HostType _hostType;
        /// <summary>
        /// May be null; when set and the frame is exported flipped, walls, floors, roofs and
        /// assemblies take their planes wholly from it.
        /// </summary>
        private ICncFrameBoundaryFlipProvider _cncFrameBoundaryFliperWup;


        /// <summary>
        /// Forwarded to GetElementsForFrameBoundingPlanes, where it drops non-pad members flagged
        /// with EXCLUDE_FROM_ASSEMBLY_IF_PARAMETER_TRUE.
        /// </summary>
        private bool _removeBuiltInPlaceElements;
        public ParsedFrameBoundingPlanesProvider(DocumentContainer docH, FrameAnalyzerConfiguration frameAnalyzerConfig, ICncFrameBoundaryFlipProvider cncFrameBoundaryFliper, bool calculateThicnessByAllLAyers, bool correctFrontAndBackDirections, HostType hostType, bool removeBuiltInPlaceElements = false)
        {
            _docH = docH;
            _frameAnalyzerConfig = frameAnalyzerConfig;
            _calculateThicnessByAllLAyers = calculateThicnessByAllLAyers;
            _correctFrontAndBackDirections = correctFrontAndBackDirections;

            _hostType = hostType;
            _cncFrameBoundaryFliperWup = cncFrameBoundaryFliper;


            _removeBuiltInPlaceElements = removeBuiltInPlaceElements;
        }

        /// <summary>
        /// Returns null when the host needs geometry but the frame has no vectors, or when no
        /// branch finds a layer or elements, so callers must handle null. Corner points are copied
        /// only when at least one was found, and four are then read.
        /// </summary>
        public BoundingPlanes Provide(ICncFrame frame)
        {
            BoundingPlanes bp = null;
            

            // These hosts skip all geometry and get the fixed world planes, with every corner
            // point at the origin.
            if (frame.GetHostElement() is View
                || (frame.GetHostElement() is FamilyInstance && Core.SawType == CncType.Hundegger))
            {
                bp = CreateWorldBoundingPlanes();
            }
            else if (frame.GetFrameVectors() != null)
            {
                // With both flags set, the swap runs before the negation, on the same FrameVectors
                // object that the rest of this method reads.
                if (_frameAnalyzerConfig.ExportConfig.FrameElementsConfig.ExportRotated90Clocwise)
                {
                    ModelParsingUtils.SwapTopWithSideAndNegate(frame.GetFrameVectors());
                }

                if (_frameAnalyzerConfig.ExportConfig.FrameElementsConfig.ExportRotated180Clockwise)
                {
                    ModelParsingUtils.NegateTopAndSide(frame.GetFrameVectors());
                }

                // May be null; the truss and layered branches below then leave bp null.
                FrameLayerM frameLayerM = GetLayerForFrameBoundingPlanes(frame, _hostType);

                bool setCornerPoints = true;
                List<XYZ> cornerPoints = null;

                if (frame.GetHostElement() is FamilyInstance || frame.GetHostElement() is DirectShape)
                {
                    // The element is parsed with the identity transform, so the planes and the
                    // corner points taken at its Bottom plane stay in model coordinates.
                    IBeamParserBase beamParser = new BeamParserOnlyBoundigPlanesProvider().Construct(null);
                    IParsedBeam parsedBeam = beamParser.Parse(frame.GetHostElement(), Transform.Identity);
                    bp = parsedBeam.BP;
                    cornerPoints = bp.GetCornerPointsOfPlanesIntersectingPlane(parsedBeam.BP.Bottom);
                }
                else if (frame.GetHostElement() is Truss)
                {
                    // When frameLayerM is null the null-conditional gives null, and ?? turns that
                    // into false, so a truss with no layer or no layer elements yields null
                    // planes.
                    if (!frameLayerM?.LayerElements.IsNullOrEmptyIList() ?? false)
                    {
                        // Every layer element must be a FamilyInstance, because Cast throws on any
                        // other type.
                        bp = BoundingPlanesUtils.CreateBoundingPlanes(frameLayerM.LayerElements.Cast<FamilyInstance>().ToList(), frame.GetFrameVectors());
                        // Front and Back are written back onto the layer as PI and PE, so the
                        // corner points below and any later reader of this layer use them.
                        frameLayerM.PI = bp.Front;
                        frameLayerM.PE = bp.Back;
                        cornerPoints = bp.GetCornerPointsOfPlanesIntersectingPlane(frameLayerM.PI);
                    }
                }
                else
                {
                    if (frameLayerM != null)
                    {
                        List<Element> mainElements = null;
                        // Host mode uses the host's own geometry, or an assembly's framings
                        // instead of the assembly itself; every other setting uses the chosen
                        // layer's members.
                        switch (_frameAnalyzerConfig.ExportConfig.FramesOriginPointSetup.FrameOriginPointBy)
                        {
                            case (OriginPointCalculationType.Host):
                            {
                                if (frame.GetHostElement() is AssemblyInstance)
                                {
                                    mainElements = frame.FrameAllFramings;
                                }
                                else
                                {
                                    mainElements = [frame.GetHostElement()];
                                }

                                break;
                            }
                            case (OriginPointCalculationType.ElementsBottomPoints):
                            default:
                            {
                                mainElements = GetElementsForFrameBoundingPlanes(frameLayerM, _removeBuiltInPlaceElements);
                                break;
                            }
                        }

                        if (!mainElements.IsNullOrEmptyIList())
                        {
                            // The flip provider replaces the whole calculation for these hosts and
                            // returns at once, so no layer planes are built here and the corner
                            // points are whatever the provider set.
                            if (_cncFrameBoundaryFliperWup != null && frame.ExportFlipped)
                            {
                                if (frame.GetHostElement() is Wall || frame.GetHostElement() is Floor || frame.GetHostElement() is RoofBase || frame.GetHostElement() is AssemblyInstance)
                                {
                                    bp = _cncFrameBoundaryFliperWup.Provide(frame);
                                    setCornerPoints = false;
                                    return bp;
                                }
                            }
                            
                            // Walls, floors and roofs reach this point flipped only when there is
                            // no flip provider, and assembly hosts are never changed here.
                            // Negating LeftToRight and Normal while keeping BottomToTop turns
                            // orthogonal vectors half a turn about BottomToTop. For example,
                            // (1,0,0), (0,1,0), (0,0,1) becomes (-1,0,0), (0,-1,0), (0,0,1).
                            if (frame.ExportFlipped)
                            {
                                if (frame.GetHostElement() is Wall || frame.GetHostElement() is Floor || frame.GetHostElement() is RoofBase)
                                {
                                    frame.SetFrameVectors(new FrameVectors(new FrameVectorBase()
                                    {
                                        LeftToRight = frame.GetFrameVectors().LeftToRight.Negate(),
                                        Normal = frame.GetFrameVectors().Normal.Negate(),
                                        BottomToTop = frame.GetFrameVectors().BottomToTop
                                    }));

                                    frame.GetFrameVectors().Fliped = true;
                                }
                            }
                            
                            // A roof is treated as a roof below only when its export config places
                            // the origin by points on the bottom plane; a missing config counts as
                            // false.
                            bool isRoof = frame.GetHostElement() is RoofBase && (frame.FrameAnalyzerConfig?.ExportConfig?.IsOriginPointByPointsOnBottomPlane ?? false);

                            // The selected elements, the layer's PI and PE and the current,
                            // possibly flipped, frame vectors go in; the two flags are passed
                            // through.
                            bp = ModelParsingUtils.DefineBoundingPlanesByMainFrame(mainElements, frameLayerM.PI, frameLayerM.PE, frame.GetFrameVectors(), _correctFrontAndBackDirections, isRoof);



                            
                            if (_calculateThicnessByAllLAyers)
                            {
                                // For example, a frame thickness of 0.5 and a PI to PE distance of
                                // 0.3 give a correction of 0.1, and each plane moves 0.1 along its
                                // own normal. If the normals point away from each other, the gap
                                // grows to 0.5. A thinner total gives a negative correction, which
                                // moves the planes the other way.
                                double correction = (frame.CalculateThickness() - frameLayerM.PI.DistanceTo(frameLayerM.PE)) / 2;
                                bp.Back = PlaneUtils.NewPlane(bp.Back.Normal, bp.Back.Origin + bp.Back.Normal * correction);
                                bp.Front = PlaneUtils.NewPlane(bp.Front.Normal, bp.Front.Origin + bp.Front.Normal * correction);
                            }
                            
                            // Corner points are taken on the layer's PI, not on the corrected
                            // Front.
                            cornerPoints = bp.GetCornerPointsOfPlanesIntersectingPlane(frameLayerM.PI);
                        }
                    }
                }

                if (setCornerPoints)
                {
                    // With no points found, bp keeps whatever corner points its builder gave it.
                    // Otherwise at least four are required, taken in BLP, TLP, TRP, BRP order.
                    if (!cornerPoints.IsNullOrEmptyIList())
                    {
                        bp.BLP = cornerPoints[0];
                        bp.TLP = cornerPoints[1];
                        bp.TRP = cornerPoints[2];
                        bp.BRP = cornerPoints[3];
                    }
                }
            }

            return bp;
        }

        /// <summary>
        /// Six planes through the world origin with normals -X, +X, +Y, -Y, +Z and +Z, and all four
        /// corner points at the origin; no model geometry is read.
        /// </summary>
        private BoundingPlanes CreateWorldBoundingPlanes()
        {
            var bp = new BoundingPlanes(PlaneUtils.NewPlane(-XYZ.BasisX, XYZ.Zero), PlaneUtils.NewPlane(XYZ.BasisX, XYZ.Zero),
                    PlaneUtils.NewPlane(XYZ.BasisY, XYZ.Zero), PlaneUtils.NewPlane(-XYZ.BasisY, XYZ.Zero),
                    PlaneUtils.NewPlane(XYZ.BasisZ, XYZ.Zero), PlaneUtils.NewPlane(XYZ.BasisZ, XYZ.Zero));
            bp.BLP = XYZ.Zero;
            bp.TLP = XYZ.Zero;
            bp.TRP = XYZ.Zero;
            bp.BRP = XYZ.Zero;

            return bp;
        }

        /// <summary>
        /// Search order: first a main layer with main elements. If none, walls and floors take the
        /// first layer of any kind with main elements and return it even when null. Other hosts try
        /// a main layer with excluded elements, then a main layer with parts. Null when nothing
        /// matches.
        /// </summary>
        public static FrameLayerM GetLayerForFrameBoundingPlanes(ICncFrame frame, HostType hostType)
        {
            FrameLayerM mainLayer = frame.GetLayers().Find(x => x.IsMain && !x.LayerMainElements.IsNullOrEmptyIList());
            if (mainLayer == null)
            {
                if (hostType == HostType.Wall || hostType == HostType.Floor)
                {
                    mainLayer = frame.GetLayers().Find(x => !x.LayerMainElements.IsNullOrEmptyIList());    
                    return mainLayer;
                }
            }
            
            if (mainLayer == null)
            {
                mainLayer = frame.GetLayers().Find(x => x.IsMain && !x.ExcludedLayerElements.IsNullOrEmptyIList());
                if (mainLayer == null)
                {
                    mainLayer = frame.GetLayers().Find(x => x.IsMain && !x.LayerPartsWithExcluded.IsNullOrEmptyIList());
                }
            }
            
            return mainLayer;
        }


        public static List<Element> GetElementsForFrameBoundingPlanes(FrameLayerM mainLayer, bool removeBuiltInPlaceElements)
        {
            // Select(x => x).ToList() makes a new list, so RemoveAll below leaves the layer's own
            // LayerMainElements unchanged; a null list stays null.
            var elements = mainLayer.LayerMainElements?.Select(x => x).ToList();
            if (removeBuiltInPlaceElements && !elements.IsNullOrEmptyIList())
            {
                // Pad members are always kept; any other member whose
                // EXCLUDE_FROM_ASSEMBLY_IF_PARAMETER_TRUE value reads true is dropped.
                elements.RemoveAll(x => !mainLayer.MemberIsPad(x) && ParameterUtilsAc.GetParameterValueAsBooleanNotNullableInstanceOrType(x, GLOBAL_PARAMETERS.EXCLUDE_FROM_ASSEMBLY_IF_PARAMETER_TRUE));
            }
            
            // If nothing is left, the code falls back to the layer's own ExcludedLayerElements
            // list, returned as is, and then to a new list cast from its parts. The result may
            // still be null or empty.
            if (elements.IsNullOrEmptyIList())
            {
                elements = mainLayer.ExcludedLayerElements;
                if (elements.IsNullOrEmptyIList() && !mainLayer.LayerPartsWithExcluded.IsNullOrEmptyIList())
                {
                    elements = mainLayer.LayerPartsWithExcluded.Cast<Element>().ToList();
                }
            }

            return elements;
        }
    }
}
