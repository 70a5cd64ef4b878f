/*
 * Places grid annotation family instances in assembly views wherever a model grid crosses the
 * framing host. Each annotation line is clipped to the view's limits, labelled with the grid name
 * and recorded in the view's persisted dimension data. Every placed annotation is also kept in an
 * in-memory list. UpdateGridAnnotationLength must run on the same placer instance after
 * PlaceGridAnnotations, because it re-fits only the annotations in that list.
 */
using AppDomainUtils = LanmeNo.Utilities.AppDomainUtils;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using LanmeNo.CollectionExtensions;
using LanmeNo.Common.Persistance;
using LanmeNo.ElementExtentions;
using LanmeNo.ElementUtils;
using LanmeNo.ElementUtils.CreateElementUtils;
using LanmeNo.ElementUtils.GridUtils;
using LanmeNo.Geometry;
using LanmeNo.ProgressBar;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using LanmeNo.Revit.FramingExtensions4D.Classes.StartUp;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using LanmeNo.Revit.FramingExtensions4D.Classes.WorkShop;
using LanmeNo.Revit.FramingExtensions4D.Classes.WorkShop.ViewManagement;
using LanmeNo.Revit.UnitUtilities;
using LanmeNo.Utilities;
using LanmeNo.Utilities.Extensions;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Application = Autodesk.Revit.ApplicationServices.Application;
using View = Autodesk.Revit.DB.View;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Assembly.Views.Annotations
{
    public class GridAnnotationPlacer
    {
        /// <summary>
        /// Grows with every placement call for the lifetime of this instance, and is the only input
        /// UpdateGridAnnotationLength works from.
        /// </summary>
        private List<GridAnnotationInstanceData> PlacedAnnotations { get; set; } =
            new List<GridAnnotationInstanceData>();


        public GridAnnotationPlacer()
        {
        }

        /// <summary>
        /// A null host list does nothing; each host is processed on its own, and all placements
        /// accumulate in PlacedAnnotations.
        /// </summary>
        public void PlaceGridAnnotations<T>(List<FramingHost> frameHosts, List<T> allViews,
            AssemblyViewConfig assemblyConfig) where T : View
        {
            if (frameHosts != null)
                foreach (var fh in frameHosts)
                {
                    PlaceGridAnnotations(fh, allViews, assemblyConfig);
                }
        }

        /// <summary>
        /// Every failure, whether per grid, per view or for the whole method, is caught and
        /// swallowed, so a bad grid or view skips only that item.
        /// </summary>
        public void PlaceGridAnnotations<T>(FramingHost frameHost, List<T> allViews,
            AssemblyViewConfig assemblyConfig) where T : View
        {
            try
            {
                // The progress comment is updated only when a progress window is showing.
                if (Progress.IsShown) Progress.SetComment(FramingLocalizationUtils.GetString("messagePlacingGridAnnotations"));
                // Grid planes are computed once per host and reused for every view.
                var gridPlanes = GetGridPlanesIntersectingElement(frameHost.DirectFrameHost);
                FamilySymbol gridAnnotationSymbol = null;
                foreach (var view in allViews)
                {
                    try
                    {
                        var viewConfig = assemblyConfig.GetViewParameters(view);
                        if (viewConfig == null) continue;
                        if (!viewConfig.IsGridsInsertable()) continue;

                        // The family is loaded lazily, on the first view that accepts grids, so
                        // nothing is loaded when no view needs grid annotations. If loading fails,
                        // the break abandons all remaining views for this host.
                        if (gridAnnotationSymbol == null)
                        {
                            gridAnnotationSymbol = GetGridAnnotationSymbol(frameHost.Document);
                            if (gridAnnotationSymbol == null) break;
                        }
                        // Limits start from the view boundary planes; when a dimension boundary is
                        // found, it is applied to them with Apply. Grid lines are clipped to the
                        // resulting planes.
                        var viewDimensionLimits = ViewDimensionBoundaryUtils.GetViewDimensionsBoundary(frameHost.Document, view,
                            0.5);
                        var viewLimits = ViewDimensionBoundary.GetViewBoundaryPlanes(view, 1);
                        var viewPlane = PlaneUtils.GetViewPlane(view);
                        if (viewDimensionLimits != null) viewLimits.Apply(viewDimensionLimits, view);
                        var gridsInstances = new List<ViewGridInstance>();
                        if (viewPlane != null)
                        {
                            foreach (var gridPlane in gridPlanes)
                            {
                                try
                                {
                                    // A grid is annotated only when its plane normal is
                                    // perpendicular to the view's up or right direction; grids
                                    // oblique to both are skipped. If both tests hold, the up
                                    // branch below is taken.
                                    var isPerpendicularWithUp= VectorUtils.IsVectorsPerpendicular(view.UpDirection, gridPlane.GridsPlane.Normal);
                                    var isPerpendicularWithRight = VectorUtils.IsVectorsPerpendicular(view.RightDirection, gridPlane.GridsPlane.Normal);
                                
                                    if (isPerpendicularWithUp || isPerpendicularWithRight)
                                    {
                                        // The annotation runs along the line where the grid plane
                                        // cuts the view plane.
                                        var line = IntersectionUtils.PlanePlaneIntersection(viewPlane, gridPlane.GridsPlane);
                                        XYZ start = null;
                                        XYZ end = null;
                                        // A plane whose normal is perpendicular to up gives a line
                                        // running up and down in the view, so it is clipped by the
                                        // bottom and top planes. A plane whose normal is
                                        // perpendicular to right gives a line clipped by the left
                                        // and right planes.
                                        if (isPerpendicularWithUp)
                                        {
                                            start = IntersectionUtils.CurvePlaneIntersection(line, viewLimits.BottomPlane, true);
                                            end = IntersectionUtils.CurvePlaneIntersection(line, viewLimits.TopPlane, true);
                                        }
                                        else if (isPerpendicularWithRight)
                                        {
                                            start = IntersectionUtils.CurvePlaneIntersection(line, viewLimits.LeftPlane, true);
                                            end = IntersectionUtils.CurvePlaneIntersection(line, viewLimits.RightPlane, true);
                                        }
                                    
                                        var gridLine = LineUtils.NewLineBound(start, end);
                                        var annotation = CreateFamilyInstanceUtils.NewFamilyInstance(frameHost.Document, gridLine,
                                            gridAnnotationSymbol, view);
                                        if (annotation!=null)
                                        {
                                            DocumentRefreshUtils.RegenerateDocument(frameHost.Document);

                                            // Pairs the model grid with its annotation as
                                            // persistable element references, so the link can be
                                            // stored on the view.
                                            var viewGridInstance = new ViewGridInstance()
                                            {
                                                GridInModel = new PersistableElement(gridPlane.Grid),
                                                GridAnnotationInView = new PersistableElement(annotation)
                                            };
                                            // Keeps the grid plane, view, annotation and the
                                            // limits object so lengths can be recomputed later.
                                            // Annotations placed in one view during one call share
                                            // the same limits object.
                                            PlacedAnnotations.Add(new GridAnnotationInstanceData(gridPlane, gridLine, view,
                                                annotation, viewLimits));
                                            gridsInstances.Add(viewGridInstance);
                                            // The annotation's "Scale" parameter receives the view
                                            // scale, and "Value" receives the grid name shown in
                                            // the tag.
                                            annotation.SetParameterValue("Scale", view.Scale);
                                            annotation.SetParameterValue("Value", gridPlane.Grid.Name);
                                        }
                                    }
                                }
                                catch
                                {
                                }
                            }
                        }

                        // View data is loaded, extended and persisted only when at least one
                        // annotation was placed; new entries are appended to those already stored.
                        if (gridsInstances.Any())
                        {
                            var viewDimensions = ViewDimensions.GetViewDimensions(view);
                            viewDimensions.GridAnnotationInstances.AddRange(gridsInstances);
                            viewDimensions.Persist(view);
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

        /// <summary>
        /// Re-clips every recorded annotation to the view's current dimension boundary, grouping by
        /// view id so the boundary and view plane are computed once per view.
        /// </summary>
        public void UpdateGridAnnotationLength(Document doc)
        {
            try
            {
                foreach (var pa in PlacedAnnotations.GroupBy(x => x.View.Id))
                {
                    try
                    {
                        // Each group holds at least one entry, so the first item always supplies
                        // the view.
                        var view = pa.FirstOrDefault().View;
                        var context = ViewDimensionBoundaryUtils.GetViewDimensionsBoundary(doc, view, 
                            0.5);
                        var viewPlane = PlaneUtils.GetViewPlane(view);
                        foreach (var a in pa)
                        {
                            try
                            {
                                // Annotations in views with no boundary plane keep their current
                                // length.
                                if (context?.IsAnyPlanePresent() == true)
                                {
                                    // Adjusts the limits stored at placement with the new
                                    // boundary. That object may be shared with other annotations
                                    // from the same view and call, so it is applied once for each
                                    // of them.
                                    a.CropBoxBoundary.Apply(context, a.View, true);
                                
                                    var isPerpendicularWithUp= VectorUtils.IsVectorsPerpendicular(a.View.UpDirection, a.GridPlane.GridsPlane.Normal);
                                    var isPerpendicularWithRight = VectorUtils.IsVectorsPerpendicular(a.View.RightDirection, a.GridPlane.GridsPlane.Normal);
                                
                                    if (isPerpendicularWithUp || isPerpendicularWithRight)
                                    {
                                        // Same clipping rule as at placement: lines for grids
                                        // perpendicular to up are clipped by bottom and top, those
                                        // perpendicular to right by left and right.
                                        var line = IntersectionUtils.PlanePlaneIntersection(viewPlane, a.GridPlane.GridsPlane);

                                        XYZ start = null;
                                        XYZ end = null;
                                        if (isPerpendicularWithUp)
                                        {
                                            start = IntersectionUtils.CurvePlaneIntersection(line, a.CropBoxBoundary.BottomPlane, true);
                                            end = IntersectionUtils.CurvePlaneIntersection(line, a.CropBoxBoundary.TopPlane, true);
                                        }
                                        else if (isPerpendicularWithRight)
                                        {
                                            start = IntersectionUtils.CurvePlaneIntersection(line, a.CropBoxBoundary.LeftPlane, true);
                                            end = IntersectionUtils.CurvePlaneIntersection(line, a.CropBoxBoundary.RightPlane, true);
                                        }
                                    
                                        var gridLine = LineUtils.NewLineBound(start, end);
                                        // The existing instance is moved onto the new line instead
                                        // of being recreated, so its persisted id stays valid.
                                        LocationUtils.SetLocationCurveCurve(a.Annotation, gridLine);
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
            }
            catch
            {
            }
        }

        /// <summary>
        /// Starts from grid planes near the element, keeps those that intersect it and drops
        /// duplicates by grid id, so each grid yields at most one annotation per view. The method
        /// is static and needs no placer instance.
        /// </summary>
        public static List<GridPlane> GetGridPlanesIntersectingElement(Element directFrameHost)
        {
            var gridsInDocument = GridUtilities.CollectGridPlanesNearElement(directFrameHost);
            gridsInDocument = GridUtilities.GetIntersectingGridPlanes(directFrameHost, gridsInDocument);
            gridsInDocument = gridsInDocument.DistinctByExt(x => x.Grid.Id).ToList();
            return gridsInDocument;
        }

        private static FamilySymbol GetGridAnnotationSymbol(Document doc)
        {
            try
            {
                // Loads "Grid" from Grid.rfa, taken from the metric or imperial component library,
                // or from the workshop library when the framing tool is active.
                var annotationSymbolName = "Grid.rfa";
                var componentLibraryPath = System.IO.Path.Combine(AppDomainUtils.ConfigAppDomain
                                                                      .GetComponentLibaryPathToMetricOrImperial(),
                    annotationSymbolName);
                if (GLOBAL_PARAMETERS.IsFramingTool)
                {
                    componentLibraryPath = System.IO.Path.Combine(FramingStartupUtils.GetWorkshopGridAndGravityPointMainLibraryFilesLocation(),
                        annotationSymbolName);
                }
                // The load result is passed by reference, but its value is not read afterwards.
                var loadFamilyResult = LoadFamilyResult.Loaded;
                var symbol =
                    FamilyLoaderUtilities.LoadFamilySymbol(doc, componentLibraryPath, "Grid", true, ref loadFamilyResult,
                        AppDomainUtils.ConfigAppDomain.GetComponentDisplayName());
                return symbol;
            }
            catch (Exception e)
            {
                // Load errors are reported in a message box and turned into null, which makes the
                // caller stop placing grids for that host.
                MessageBox.Show(e.Message, AppDomainUtils.ConfigAppDomain.GetComponentName(), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            return null;
        }
    }
}
