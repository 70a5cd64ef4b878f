/*
 * Builds planes from Revit grids or curves, orders GridPlane lists by distance from a reference,
 * and picks the grids whose curves cross an element's plan extent. Each plane is built from the
 * curve direction, the world Z axis and the curve's first endpoint. Every method catches all
 * exceptions and returns null or a possibly empty list instead of throwing. GridPlane's
 * constructors call GetGridPlane, and the sort and filter methods expect GridsPlane or GridCurve
 * to be filled in.
 */
using LanmeNo.Geometry;
using LanmeNo.ElementUtils.GeometryUtils;
using Autodesk.Revit.DB;
using System.Collections.Generic;
using System.Linq;

namespace LanmeNo.ElementUtils.GridUtils
{
    public static class GridUtilities
    {

        /// <summary>
        /// Returns null when the direction can't be found or any call throws. The GridPlane
        /// constructor stores that null as-is.
        /// </summary>
        public static Plane GetGridPlane(Grid grid)
        {
            Plane plane = null;
            try
            {
                XYZ normal = XYZ.BasisZ;
                XYZ gridDirection = GetGridCurveDirection(grid);
                if (gridDirection != null)
                {
                    plane = gridDirection.NewPlane(normal , CurveUtils.GetEndPoint(grid.GetGridCurve() , 0));
                }
            }
            catch { }
            return plane;
        }
        /// <summary>
        /// This is the same as the grid overload, but it takes the curve directly.
        /// </summary>
        public static Plane GetGridPlane(Curve gridCurve)
        {
            Plane plane = null;
            try
            {
                XYZ normal = XYZ.BasisZ;
                XYZ gridDirection = gridCurve.GetVectorOfCurve();
                if (gridDirection != null)
                {
                    plane = gridDirection.NewPlane(normal , CurveUtils.GetEndPoint(gridCurve , 0));
                }
            }
            catch { }
            return plane;
        }
        /// <summary>
        /// direction is never assigned, so any failure returns null.
        /// </summary>
        public static XYZ GetGridCurveDirection(Grid grid)
        {
            XYZ direction = null;
            try
            {
                var curve = grid.GetGridCurve();
                return curve.GetVectorOfCurve();
            }
            catch { }
            return direction;
        }

        public static List<GridPlane> SortGridsByVector(List<GridPlane> gridPlanes, Line sortLine)
        {
            // Create a list to store grid plane and corresponding intersection point
            List<GridPlane> sortedGrids = new List<GridPlane>();
            try
            {
                var commonPoint = sortLine.Evaluate(0 , false);
                sortedGrids = gridPlanes.
                                        Select(gridPlane => new
                                        {
                                            gridPlane = gridPlane,
                                            intersection = gridPlane.GridsPlane.LinePlaneIntersection(sortLine)
                                        })
                                        .Where(b => b.intersection != null)
                                        .Select(b =>
                                        {
                                            return new
                                            {
                                                b,
                                                distance = commonPoint.DistanceTo(b.intersection)
                                            };
                                        })
                                        .OrderBy(b => b.distance)
                                        .Select(b => b.b.gridPlane)
                                        .ToList();
            }
            catch { }
            return sortedGrids;
        }

        /// <summary>
        /// Ranks each plane by the distance from commonPoint to its projection onto that plane.
        /// DistanceTo is never negative, so planes on opposite sides at equal distance rank alike.
        /// As in the line overload, any failure returns an empty list.
        /// </summary>
        public static List<GridPlane> SortGridsByVector(List<GridPlane> gridPlanes , XYZ commonPoint)
        {
            // Create a list to store grid plane and corresponding intersection point
            List<GridPlane> sortedGrids = new List<GridPlane>();
            try
            {
                sortedGrids = gridPlanes.
                                        Select(gridPlane => new
                                        {
                                            gridPlane = gridPlane,
                                            intersection = gridPlane.GridsPlane.PointProjectionOnPlane(commonPoint)
                                        })
                                        .Where(b => b.intersection != null)
                                        .Select(b =>
                                        {
                                            return new
                                            {
                                                b,
                                                distance = commonPoint.DistanceTo(b.intersection)
                                            };
                                        })
                                        .OrderBy(b => b.distance)
                                        .Select(b => b.b.gridPlane)
                                        .ToList();
            }
            catch { }
            return sortedGrids;
        }

        /// <summary>
        /// Finds the element's extreme points along X and Y, then makes a Left–Right line and a
        /// Bottom–Top line, each lengthened by searchOffset (default 5). Each grid curve is tested
        /// against these lines in plan. The left-right test runs first and the bottom-top test only
        /// runs if it fails, so each grid is added at most once. An exception ends the loop, and
        /// the grids already found are returned. A null list returns empty.
        /// </summary>
        public static List<GridPlane> GetIntersectingGridPlanes(Element directFrameHost , List<GridPlane> gridPlanes , double searchOffset = 5)
        {
            List<GridPlane> gridsPointsIntersectingWithPointsOnTheWall = new List<GridPlane>();

            try
            {
                if (gridPlanes.Any())
                {
                    // Boundaries of Obstacle (to dertermine width and height)
                    MostDistantPointsInView obsDImaetriclyOpposingPointsInView = directFrameHost.GetAllPointsInGeometry().GetMostDistantPoints(XYZ.BasisX , XYZ.BasisY /* X & Y => View Direction at Plan*/);
                    // The plane at Z 0 with a Z normal makes the crossing test a plan comparison.
                    Plane viewPlane = Plane.CreateByNormalAndOrigin(XYZ.BasisZ , XYZ.Zero);
                    foreach (var item in gridPlanes)
                    {
                        if (obsDImaetriclyOpposingPointsInView.Left != null &&
                            obsDImaetriclyOpposingPointsInView.Right != null &&
                            LineUtils.NewLineBound(obsDImaetriclyOpposingPointsInView.Left , obsDImaetriclyOpposingPointsInView.Right).LengthenLine(searchOffset, searchOffset).IsCurvesIntersectingInAnyWayOnPlane(item.GridCurve , viewPlane))
                        {
                            gridsPointsIntersectingWithPointsOnTheWall.Add(item);
                        }

                        else if (obsDImaetriclyOpposingPointsInView.Top != null &&
                           obsDImaetriclyOpposingPointsInView.Bottom != null &&
                           LineUtils.NewLineBound(obsDImaetriclyOpposingPointsInView.Bottom , obsDImaetriclyOpposingPointsInView.Top).LengthenLine(searchOffset , searchOffset).IsCurvesIntersectingInAnyWayOnPlane(item.GridCurve , viewPlane))
                        {
                            gridsPointsIntersectingWithPointsOnTheWall.Add(item);
                        }
                    }
                }
            }
            catch { }

            return gridsPointsIntersectingWithPointsOnTheWall;
        }

        /// <summary>
        /// Takes every Grid in the element's document. No distance filtering happens here. A null
        /// element returns an empty list.
        /// </summary>
        public static List<GridPlane> CollectGridPlanesNearElement(Element element)
        {
            List<GridPlane> gridPlanes = new List<GridPlane>();
            try
            {
                if (element != null)
                {
                    var grids = element.Document.GetElements<Grid>();
                    if (grids != null)
                    {
                        foreach (Grid gridItem in grids)
                        {
                            if (gridItem != null)
                            {
                                gridPlanes.Add(new GridPlane(gridItem));
                            }
                        }
                    }
                }
            }
            catch { }
            return gridPlanes;
        }
    }
}
