/*
 * Wraps a Revit grid, reference plane, curve or bare point together with a plane and some flags
 * about wall ends and opening bounds. Each constructor fills a different subset of the properties,
 * so GridsPlane, GridCurve, Grid and GridPoint can each be null depending on how the instance was
 * built. OffsetPlane and ChangePlaneNormal build new instances that copy the flags, Grid and
 * GridElement from the source. GetGridPlanes turns a list of grids into instances.
 */
using Autodesk.Revit.DB;
using LanmeNo.Geometry;
using LanmeNo.Geometry.Extensions;
using System.Collections.Generic;

namespace LanmeNo.ElementUtils.GridUtils
{
    public class GridPlane
    {

        public bool IsWallEndPlane { get; set; }
        public Curve GridCurve { get; set; }
        public Grid Grid { get; set; }
        public ReferencePlane RefPlane { get; set; }
        public Plane GridsPlane { get; set; }
        public XYZ GridPoint { get; set; }
        public bool IsInOpeningBounds { get; set; }
        /// <summary>
        /// GridsPlane and GridCurve come from helpers. GridUtilities.GetGridPlane returns null on
        /// failure, so GridsPlane can be null here.
        /// </summary>
        public GridPlane(Grid grid)
        {
            this.Grid = grid;
            this.GridsPlane = GridUtilities.GetGridPlane(grid);
            this.GridCurve = CurveUtils.GetGridCurve(grid);
        }

        /// <summary>
        /// GridCurve stays null, so GetOutline and curve-based intersection tests have no curve to
        /// work with.
        /// </summary>
        public GridPlane(ReferencePlane refPlane)
        {
            this.RefPlane = refPlane;
            this.GridsPlane = refPlane.GetPlane();
        }

        /// <summary>
        /// Only this constructor sets IsWallEndPlane, and it defaults to true. Every other
        /// constructor leaves it false.
        /// </summary>
        public GridPlane(Curve gridCurve , bool isWallEndPlane = true)
        {
            IsWallEndPlane = isWallEndPlane;
            this.GridsPlane = GridUtilities.GetGridPlane(gridCurve);
            this.GridCurve = gridCurve;
        }

        /// <summary>
        /// GridsPlane stays null until a caller assigns it, as OffsetPlane and ChangePlaneNormal
        /// do.
        /// </summary>
        public GridPlane(XYZ gridPoint)
        {
            this.GridPoint = gridPoint;
        }

        /// <summary>
        /// A null list gives an empty result. If a constructor throws, the exception is swallowed
        /// and the planes built before the failure are returned.
        /// </summary>
        public static List<GridPlane> GetGridPlanes(List<Grid> grids)
        {
            List<GridPlane> gridPlanes = new List<GridPlane>();
            try
            {
                if (grids != null)
                {
                    foreach (Grid grid in grids)
                    {
                        gridPlanes.Add(new GridPlane(grid));
                    }
                }
            }
            catch { }

            return gridPlanes;
        }

        /// <summary>
        /// The endpoints are pushed 10000 down and up along Z, so the box spans a tall height. For
        /// example, two endpoints at Z 0 become a lower corner at Z -10000 and an upper corner at Z
        /// 10000.
        /// </summary>
        public Outline GetOutline()
        {
            var start = CurveUtils.GetEndPoint(this.GridCurve , 0);
            var end = CurveUtils.GetEndPoint(this.GridCurve , 1);

            start += (XYZ.BasisZ.Negate() * 10000);
            end += (XYZ.BasisZ * 10000);

            return new Outline(start.GetXYZMin(end) , start.GetXYZMax(end));
        }

        /// <summary>
        /// No constructor sets this. The offset and normal-change methods carry it over to the
        /// planes they create.
        /// </summary>
        public object GridElement { get; set; }

        /// <summary>
        /// The new origin is GridPoint if set, else the plane origin, moved by dir times dist, and
        /// it becomes the new GridPoint. The plane keeps its old normal, while the curve is offset
        /// by dist with the separate normal argument. Any exception, such as a null GridsPlane,
        /// returns null.
        /// </summary>
        public GridPlane OffsetPlane(XYZ dir, XYZ normal , double dist)
        {
            GridPlane plane = null;
            try
            {
                XYZ newPoint = (GridPoint ?? this.GridsPlane.Origin) + dir * dist;
                var newPlane = newPoint.NewPlane(this.GridsPlane.Normal);

                var newGridCurve = GridCurve?.CreateOffset(dist , normal);
                plane = new GridPlane(newPoint);
                plane.GridsPlane = newPlane;
                plane.GridCurve = newGridCurve;
                plane.GridElement = this.GridElement;
                plane.IsInOpeningBounds = this.IsInOpeningBounds;
                plane.IsWallEndPlane = this.IsWallEndPlane;
                plane.Grid = this.Grid;
            }
            catch { }
            return plane;
        }

        /// <summary>
        /// Keeps the old plane origin with a new normal and shares the same GridCurve without
        /// offsetting it. There is no try block, so a null GridsPlane throws to the caller.
        /// </summary>
        public GridPlane ChangePlaneNormal(XYZ normal)
        {
            return new GridPlane(this.GridPoint)
            {
                GridsPlane = this.GridsPlane.Origin.NewPlane(normal),
                GridCurve = this.GridCurve,
                GridElement = this.GridElement,
                IsInOpeningBounds = this.IsInOpeningBounds,
                IsWallEndPlane = this.IsWallEndPlane,
                Grid = this.Grid
            };
        }
    }
}
