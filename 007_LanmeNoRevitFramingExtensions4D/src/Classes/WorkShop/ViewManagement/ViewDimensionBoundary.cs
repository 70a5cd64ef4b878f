/*
 * Holds four planes marking the visible top, bottom, left and right edges of a view, and merges
 * them with another set. GetViewBoundaryPlanes derives the edges from the view's crop box.
 * ViewDimensionBoundaryUtils derives them from the outermost dimensions and also fills View and
 * AllPlanes. Apply then lets a second boundary replace edges of this one. Each edge is compared
 * along the view's up or right direction.
 */
using Autodesk.Revit.DB;
using System.Collections.Generic;
using View = Autodesk.Revit.DB.View;
using LanmeNo.Geometry;
using LanmeNo.Geometry.Comparers;
using LanmeNo.ElementUtils;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.WorkShop.ViewManagement
{
    /// <summary>
    /// Õàðàêòåðèçóåò ãðàíèöû âèäà, ñôîðìèðîâàííûå ðàçìåðàìè
    /// Ðàçìåðû äîëæíû áûòü âèäèìû è íå ïåðåñåêàòü äðóã äðóãà
    /// </summary>
    public class ViewDimensionBoundary
    {
        #region Properties
        public View View { get; set; }

        //Íîðìàëü ïëîñêîñòåé áóäåò óêàçûâàòü â ñòîðîíó, ä.á. âèäèìà ãðàíèöà âèäà.
        public Plane LeftPlane { get; set; }
        public Plane RightPlane { get; set; }
        public Plane BottomPlane { get; set; }
        public Plane TopPlane { get; set; }
        /// <summary>
        /// Planes of every straight dimension in the view. The crop-box path leaves this and View
        /// null, so GetAllPlanes can return null.
        /// </summary>
        public List<Plane> AllPlanes { get; set; }
        #endregion //Properties

        #region c-tor
        public ViewDimensionBoundary()
        {
                
        }
        #endregion //c-tor

        #region GetAllPlanes
        /// <summary>
        /// Get list of all initialized planes
        /// </summary>
        /// <returns></returns>
        public List<Plane> GetAllPlanes()
        {
            return AllPlanes;
        }
        #endregion //GetAllPlanes

        #region GetViewBoundaryPlanes
        /// <summary>
        /// Ïîëó÷åíèå îáû÷íûõ ïëîñêîñòåé ãðàíèö âèäà
        /// </summary>
        /// <param name="view"></param>
        /// <returns></returns>
        public static ViewDimensionBoundary GetViewBoundaryPlanes(View view, double? planesOffset = default)
        {
            // Returns null when the view has no crop box or any step throws.
            try
            {
                var bBox = view.CropBox;
                if (bBox != null)
                {
                    var p1 = bBox.Max;
                    var p2 = bBox.Min;
                    // Max and Min are in the crop box's own coordinates. Transform maps them into
                    // model space so the planes sit at the view's real edges.
                    var p1Tr = bBox.Transform.OfPoint(p1);
                    var p2Tr = bBox.Transform.OfPoint(p2);
                    // An offset moves every plane inward toward the box centre. With an offset of
                    // 0.5, the top plane passes 0.5 below the transformed Max corner along
                    // UpDirection, and the left plane 0.5 to the right of the transformed Min
                    // corner.
                    if (planesOffset.HasValue)
                    {
                        return new ViewDimensionBoundary()
                        {
                            TopPlane = PlaneUtils.NewPlane(view.UpDirection, p1Tr + view.UpDirection.Negate() * planesOffset.Value),
                            BottomPlane = PlaneUtils.NewPlane(view.UpDirection.Negate(), p2Tr + view.UpDirection * planesOffset.Value),
                            LeftPlane = PlaneUtils.NewPlane(view.RightDirection.Negate(), p2Tr + view.RightDirection * planesOffset.Value),
                            RightPlane = PlaneUtils.NewPlane(view.RightDirection, p1Tr + view.RightDirection.Negate() * planesOffset.Value)
                        };
                    }

                    // Without an offset, top and right pass through the transformed Max corner and
                    // bottom and left through the transformed Min corner. Each normal points
                    // outward from the box.
                    return new ViewDimensionBoundary()
                    {
                        TopPlane = PlaneUtils.NewPlane(view.UpDirection, p1Tr),
                        BottomPlane = PlaneUtils.NewPlane(view.UpDirection.Negate(), p2Tr),
                        LeftPlane = PlaneUtils.NewPlane(view.RightDirection.Negate(), p2Tr),
                        RightPlane = PlaneUtils.NewPlane(view.RightDirection, p1Tr)
                    };
                }
            }
            catch
            { }
            return null;
        }
        #endregion //GetViewBoundaryPlanes

        #region IsAnyPlanePresent
        /// <summary>
        /// True when at least one of the four edge planes is set; the others may stay null.
        /// </summary>
        public bool IsAnyPlanePresent()
        {
            return ((TopPlane != null) || (BottomPlane != null) || (LeftPlane != null) || (RightPlane != null));
        }
        #endregion //IsAnyPlanePresent

        #region Apply
        /// <summary>
        /// Ïðèìåíåíèå îòíîñèòåëüíîãî ïîëîæåíèÿ ïëîñêîñòåé 
        /// â ñòîðîíó, ä.á. âèäèìûìè ãðàíèöàìè âèäà
        /// </summary>
        /// <param name="dimensionBoundary"></param>
        /// <param name="view"></param>
        public void Apply(ViewDimensionBoundary dimensionBoundary, View view, bool tryToShorten = false)
        {
            // A null candidate leaves this boundary unchanged. Each candidate edge is judged
            // separately, so some edges may be replaced and others not.
            if (dimensionBoundary != null)
            {
                // Both midpoints are taken from this boundary before any edge is replaced, so a
                // replacement never moves the reference that the shortening test uses. The
                // shortening branch is skipped when a midpoint is null.
                var xyzPointTopBottom = PointUtils.GetMiddlePoint(TopPlane?.Origin, BottomPlane?.Origin);
                var xyzPointLeftRight = PointUtils.GetMiddlePoint(LeftPlane?.Origin, RightPlane?.Origin);

                // A candidate top replaces the current one when IsPointGreatherThenInVector holds
                // for its origin against the current origin along UpDirection. With tryToShorten
                // it can also win against the top-bottom midpoint. For example, with top at 10 and
                // bottom at 0 the midpoint is 5, so a candidate at 7 is taken only with
                // tryToShorten, and one at 3 never.
                if (dimensionBoundary.TopPlane != null)
                {
                    if ((TopPlane == null) || (VectorUtils.IsPointGreatherThenInVector(dimensionBoundary.TopPlane.Origin, TopPlane.Origin, view.UpDirection)))
                    {
                        TopPlane = dimensionBoundary.TopPlane;
                    }
                    else if (tryToShorten && (xyzPointTopBottom != null))
                    {
                        if ((VectorUtils.IsPointGreatherThenInVector(dimensionBoundary.TopPlane.Origin, xyzPointTopBottom, view.UpDirection)))
                        {
                            TopPlane = dimensionBoundary.TopPlane;
                        }
                    }
                }
                // Mirrors the top rule with the negated up direction and the same midpoint.
                if (dimensionBoundary.BottomPlane != null)
                {
                    if ((BottomPlane == null) || (VectorUtils.IsPointGreatherThenInVector(dimensionBoundary.BottomPlane.Origin, BottomPlane.Origin, view.UpDirection.Negate())))
                    {
                        BottomPlane = dimensionBoundary.BottomPlane;
                    }
                    else if (tryToShorten && (xyzPointTopBottom != null))
                    {
                        if ((VectorUtils.IsPointGreatherThenInVector(dimensionBoundary.BottomPlane.Origin, xyzPointTopBottom, view.UpDirection.Negate())))
                        {
                            BottomPlane = dimensionBoundary.BottomPlane;
                        }
                    }
                }
                // Mirrors the top rule with the negated right direction and the left-right
                // midpoint.
                if (dimensionBoundary.LeftPlane != null)
                {
                    if ((LeftPlane == null) || (VectorUtils.IsPointGreatherThenInVector(dimensionBoundary.LeftPlane.Origin, LeftPlane.Origin, view.RightDirection.Negate())))
                    {
                        LeftPlane = dimensionBoundary.LeftPlane;
                    }
                    else if (tryToShorten && (xyzPointLeftRight != null))
                    {
                        if ((VectorUtils.IsPointGreatherThenInVector(dimensionBoundary.LeftPlane.Origin, xyzPointLeftRight, view.RightDirection.Negate())))
                        {
                            LeftPlane = dimensionBoundary.LeftPlane;
                        }
                    }
                }
                // Follows the top rule along RightDirection with the left-right midpoint.
                if (dimensionBoundary.RightPlane != null)
                {
                    if ((RightPlane == null) || (VectorUtils.IsPointGreatherThenInVector(dimensionBoundary.RightPlane.Origin, RightPlane.Origin, view.RightDirection)))
                    {
                        RightPlane = dimensionBoundary.RightPlane;

                    }
                    else if (tryToShorten && (xyzPointLeftRight != null))
                    {
                        if ((VectorUtils.IsPointGreatherThenInVector(dimensionBoundary.RightPlane.Origin, xyzPointLeftRight, view.RightDirection)))
                        {
                            RightPlane = dimensionBoundary.RightPlane;
                        }
                    }
                }
            }
        }
        #endregion //Apply
    }
}
