/*
 * Holds named points, two direction vectors, three scalars and an optional list of tessellated
 * points for one boundary, and builds copies of it under a Revit Transform. Both copy methods
 * return a new instance and leave this one unchanged. They map every non-null point through the
 * transform in the same way and differ only in the vectors: CreateOffseted passes them through
 * OfVector, while TranslatePoints copies them unchanged.
 */
using Ag = LanmeNo.Geometry.Extensions;
using LanmeNo.Utilities;
using System.Collections.Generic;
using Autodesk.Revit.DB;
using LanmeNo.Geometry;

namespace LanmeNo.GeometryAnalyzer.Models
{
    public class BoundaryPoints
    {
        public double W { get; set; }

        public double H { get; set; }

        public double Depth { get; set; }

        public XYZ BLP { get; set; }

        public XYZ BCP { get; set; }

        public XYZ BRP { get; set; }

        public XYZ TLP { get; set; }

        public XYZ TCP { get; set; }

        public XYZ TRP { get; set; }

        public XYZ C { get; set; }

        public XYZ LeftToRightV { get; set; }

        public XYZ BottomToTop { get; set; }

        public List<XYZ> TessalatedPoints { get; set; }

        /// <summary>
        /// Builds a fresh list on each read, with tessellated points first and then BLP, BRP, TLP
        /// and TRP, skipping any null corner; BCP, TCP and C are never included, so four set
        /// corners and no tessellated points give four entries.
        /// </summary>
        public List<XYZ> AllPoints
        {
            get
            {
                var result = new List<XYZ>();

                if (!TessalatedPoints.IsNullOrEmptyIList())
                    result.AddRange(TessalatedPoints);

                if (BLP != null)
                    result.Add(BLP);

                if (BRP != null)
                    result.Add(BRP);

                if (TLP != null)
                    result.Add(TLP);

                if (TRP != null)
                    result.Add(TRP);

                return result;
            }
        }

        /// <summary>
        /// Null members stay null in the copy, and W, H and Depth are copied as they are. OfVector
        /// ignores the transform origin: a shift by (1,0,0) leaves the vector (0,1,0) as (0,1,0),
        /// while a 90-degree turn about Z makes it (-1,0,0).
        /// </summary>
        public BoundaryPoints CreateOffseted(Transform tr)
        {
            var bp = new BoundaryPoints();
            bp.W = W;
            bp.H = H;
            bp.Depth = Depth;

            if (BLP != null)
                bp.BLP = tr.OfPoint(BLP);

            if (BCP != null)
                bp.BCP = tr.OfPoint(BCP);

            if (BRP != null)
                bp.BRP = tr.OfPoint(BRP);

            if (TLP != null)
                bp.TLP = tr.OfPoint(TLP);

            if (TCP != null)
                bp.TCP = tr.OfPoint(TCP);

            if (TRP != null)
                bp.TRP = tr.OfPoint(TRP);

            if (C != null)
                bp.C = tr.OfPoint(C);

            if (LeftToRightV != null)
                bp.LeftToRightV = tr.OfVector(LeftToRightV);

            if (BottomToTop != null)
                bp.BottomToTop = tr.OfVector(BottomToTop);

            if (!TessalatedPoints.IsNullOrEmptyIList())
            {
                // A new list is filled, so the copy does not share the source's list.
                bp.TessalatedPoints = [];
                TessalatedPoints.ForEach(p => bp.TessalatedPoints.Add(tr.OfPoint(p)));
            }

            return bp;
        }

        /// <summary>
        /// With tessellated points, four markers (BLP, BRP, BCP, TCP) are drawn and the method
        /// returns; otherwise the four corners are marked and lines go from BLP to BRP and from BLP
        /// to TLP.
        /// </summary>
        public void Draw(Document doc)
        {
            if (!TessalatedPoints.IsNullOrEmptyIList())
            {
                DrawUtils.DrawPoint(doc, BLP, 0.05);
                DrawUtils.DrawPoint(doc, BRP, 0.05);
                DrawUtils.DrawPoint(doc, BCP, 0.05);
                DrawUtils.DrawPoint(doc, TCP, 0.05);
                return;
            }

            DrawUtils.DrawPoint(doc, BLP, 0.05);
            DrawUtils.DrawPoint(doc, TLP, 0.05);
            DrawUtils.DrawPoint(doc, BRP, 0.05);
            DrawUtils.DrawPoint(doc, TRP, 0.05);
            DrawUtils.DrawLine(doc, BLP, BRP);
            DrawUtils.DrawLine(doc, BLP, TLP);
        }

        public BoundaryPoints TranslatePoints(Transform tr)
        {
            var bp = new BoundaryPoints();
            bp.W = W;
            bp.H = H;
            bp.Depth = Depth;

            if (BLP != null)
                bp.BLP = tr.OfPoint(BLP);

            if (BCP != null)
                bp.BCP = tr.OfPoint(BCP);

            if (BRP != null)
                bp.BRP = tr.OfPoint(BRP);

            if (TLP != null)
                bp.TLP = tr.OfPoint(TLP);

            if (TCP != null)
                bp.TCP = tr.OfPoint(TCP);

            if (TRP != null)
                bp.TRP = tr.OfPoint(TRP);

            if (C != null)
                bp.C = tr.OfPoint(C);

            // Unlike CreateOffseted, the vectors are copied without the transform, so a rotation
            // moves the points but leaves these directions as they were.
            if (LeftToRightV != null)
                bp.LeftToRightV = new XYZ(LeftToRightV.X, LeftToRightV.Y, LeftToRightV.Z);

            if (BottomToTop != null)
                bp.BottomToTop = new XYZ(BottomToTop.X, BottomToTop.Y, BottomToTop.Z);

            if (!TessalatedPoints.IsNullOrEmptyIList())
            {
                bp.TessalatedPoints = [];
                TessalatedPoints.ForEach(p => bp.TessalatedPoints.Add(tr.OfPoint(p)));
            }

            return bp;
        }
    }
}
