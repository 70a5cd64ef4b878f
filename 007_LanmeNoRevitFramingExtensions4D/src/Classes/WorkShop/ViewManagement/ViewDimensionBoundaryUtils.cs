/*
 * Builds ViewDimensionBoundary objects from the dimensions placed in views. Each straight
 * dimension becomes a plane through its line, with a normal in the view plane that runs across the
 * line. Planes parallel to the up direction are ordered to find the top and bottom edges, and
 * those parallel to the right direction give left and right. Each chosen edge is pushed outward by
 * the dimension type's snap distance scaled by the view scale, so it lies beyond the dimension
 * line itself.
 */
using Autodesk.Revit.DB;
using LanmeNo.Geometry;
using LanmeNo.Geometry.Comparers;
using LanmeNo.ElementUtils;
using System;
using System.Collections.Generic;
using System.Linq;
using View = Autodesk.Revit.DB.View;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.WorkShop.ViewManagement
{
    public static class ViewDimensionBoundaryUtils
    {
        /// <summary>
        /// Views whose boundary comes back null are skipped, so the result can be shorter than the
        /// input.
        /// </summary>
        public static List<ViewDimensionBoundary> GetDimensionBoundaries(Document doc, List<View> viewsWithUnhidenViewers)
        {
            List<ViewDimensionBoundary> retVal = new List<ViewDimensionBoundary>();
            foreach (View v in viewsWithUnhidenViewers)
            {
                ViewDimensionBoundary vdb = GetViewDimensionsBoundary(doc, v);
                if (vdb != null)
                {
                    retVal.Add(vdb);
                }
            }
            return retVal;
        }
        /// <summary>
        /// Returns null when GetViewDimensions gives null. Once the boundary exists, a later
        /// failure still returns it with whatever edges were set before the failure.
        /// </summary>
        public static ViewDimensionBoundary GetViewDimensionsBoundary(Document doc, View v, double? snapDistanceFactor = default)
        {
            ViewDimensions viewDimensions = ViewDimensions.GetViewDimensions(v);
            ViewDimensionBoundary viewDimensionBoundary = null;
            try
            {
                if (viewDimensions != null)
                {
                    viewDimensionBoundary = new ViewDimensionBoundary();
                    //1. Ñîáèðàåì ïðîñòðàíñòâåííûå ðàçìåðû
                    var dims = viewDimensions.GetDimensions(doc);
                    List<Tuple<Plane, Dimension>> tpDims = new List<Tuple<Plane, Dimension>>();
                    foreach(var dim in dims)
                    {
                        if (dim.Curve is Line line)
                        {
                            // Crossing the line direction with ViewDirection gives a normal
                            // perpendicular to the dimension line within the view plane. A
                            // horizontal dimension yields a normal parallel to UpDirection,
                            // pointing either way depending on the line's sense. That is why the
                            // checks below accept both senses.
                            var pl = PlaneUtils.NewPlane(line.Direction.CrossProduct(v.ViewDirection), line.Origin);
                            tpDims.Add(new Tuple<Plane, Dimension>(pl, dim));
                        }
                    }
                    //2. Çàäàåì âñå ïëîñêîñòè âñåõ ðàçìåðîâ
                    viewDimensionBoundary.AllPlanes = tpDims.Select(x => x.Item1).ToList();
                    //3. Îòáèðàåì íà âåðõíèå, íèæíèå è ïðàâûé, ëåâûé ðàçìåðû 
                    var topTubles = tpDims.FindAll(x => VectorUtils.IsVectorsEqualAnySide(x.Item1.Normal, v.UpDirection));
                    var sideTuples = tpDims.FindAll(x => VectorUtils.IsVectorsEqualAnySide(x.Item1.Normal, v.RightDirection));
                    //4. Ñîðòèðóåì ðàçìåðû
                    var comparer = new XYZ_ByDirectionComparer(v.UpDirection);
                    // The factor defaults to 1, which leaves the snap offset unscaled.
                    double snapDistanceCoeeficient = 1d;
                    if (snapDistanceFactor.HasValue)
                    {
                        snapDistanceCoeeficient = snapDistanceFactor.Value;
                    }

                    //Start filling everything out 
                    viewDimensionBoundary.View = v;
                    var ordered = topTubles.OrderBy(x => x.Item1.Origin, comparer).ToList();
                    // The last origin in the ordering gives the top edge and the first gives the
                    // bottom. With a single horizontal dimension, both come from the same plane
                    // and are split only by their opposite offsets.
                    var top = ordered.LastOrDefault();
                    if (top != null)
                    {
                        viewDimensionBoundary.TopPlane = PlaneUtils.NewPlane(top.Item1.Normal, top.Item1.Origin + v.UpDirection * GetOffset(v, snapDistanceCoeeficient, top));
                    }
                    var bottom = ordered.FirstOrDefault();
                    if (bottom != null)
                    {
                        viewDimensionBoundary.BottomPlane = PlaneUtils.NewPlane(bottom.Item1.Normal, bottom.Item1.Origin + v.UpDirection.Negate() * GetOffset(v, snapDistanceCoeeficient, bottom));
                    }

                    comparer = new XYZ_ByDirectionComparer(v.RightDirection);
                    var ordered2 = sideTuples.OrderBy(x => x.Item1.Origin, comparer).ToList();
                    var right = ordered2.LastOrDefault();
                    viewDimensionBoundary.RightPlane = PlaneUtils.NewPlane(right.Item1.Normal, right.Item1.Origin + v.RightDirection * GetOffset(v, snapDistanceCoeeficient, right));
                    var left = ordered2.FirstOrDefault();
                    viewDimensionBoundary.LeftPlane = PlaneUtils.NewPlane(left.Item1.Normal, left.Item1.Origin + v.RightDirection.Negate() * GetOffset(v, snapDistanceCoeeficient, left));

                }
            }
            catch
            {; }
            return viewDimensionBoundary;
        }
        /// <summary>
        /// The offset is the dimension type's snap distance times the factor times the view scale,
        /// for example 0.01 × 1 × 50 = 0.5. Any exception yields 0, which leaves the edge on the
        /// dimension line.
        /// </summary>
        private static double GetOffset(View v, double snapDistanceCoeeficient, Tuple<Plane, Dimension> item)
        {
            try
            {
                if ((item.Item2 != null) && (item.Item2 != null))
                {
                    return item.Item2.DimensionType.GetDimensionSnapDistance() * snapDistanceCoeeficient * v.Scale;
                }
            }
            catch { }
            return 0d;
        }
    }
}
