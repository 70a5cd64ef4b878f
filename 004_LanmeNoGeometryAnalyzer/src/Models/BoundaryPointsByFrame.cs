/*
 * Extends BoundaryPoints with six more points, each reachable under two property names, and adds
 * helpers that read the four corners as an ordered loop. TranslatePoints maps the extra points
 * through the transform, then calls the base version and copies every base field from its result.
 * Because it is declared with new and not override, a call through a BoundaryPoints-typed
 * reference runs the base method and returns a plain BoundaryPoints without the extra points.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using LanmeNo.Geometry.Extensions;

namespace LanmeNo.GeometryAnalyzer.Models
{
    public class BoundaryPointsByFrame : BoundaryPoints
    {

        #region Points by frames

        public XYZ BLPbyFrameBP { get; set; }
        /// <summary>
        /// Each alias reads and writes the same value as the property above it, so setting
        /// BottomLeft also changes BLPbyFrameBP.
        /// </summary>
        public XYZ BottomLeft { get => BLPbyFrameBP; set => BLPbyFrameBP = value; }

        public XYZ BCPbyFrameBP { get; set; }
        public XYZ BottomCenter { get => BCPbyFrameBP; set => BCPbyFrameBP = value; }

        public XYZ BRPbyFrameBP { get; set; }
        public XYZ BottomRight { get => BRPbyFrameBP; set => BRPbyFrameBP = value; }

        public XYZ TLPbyFrameBP { get; set; }
        public XYZ TopLeft { get => TLPbyFrameBP; set => TLPbyFrameBP = value; }

        public XYZ TCPbyFrameBP { get; set; }
        public XYZ TopCenter { get => TCPbyFrameBP; set => TCPbyFrameBP = value; }

        public XYZ TRPbyFrameBP { get; set; }
        public XYZ TopRight { get => TRPbyFrameBP; set => TRPbyFrameBP = value; }

        #endregion Points by frames

        /// <summary>
        /// The order is BLP, TLP, TRP, BRP, matching the segment order of GetContourByCC; a null
        /// corner stays in the list as a null entry.
        /// </summary>
        public List<XYZ> GetPointsCC()
        {
            return [this.BLP, this.TLP, this.TRP, this.BRP];
        }

        /// <summary>
        /// Each segment ends where the next begins, and the last closes back at BLP.
        /// </summary>
        public List<Curve> GetContourByCC()
        {
            return
                [
                    this.BLP.NewLine(this.TLP, true),
                    this.TLP.NewLine(this.TRP, true),
                    this.TRP.NewLine(this.BRP, true),
                    this.BRP.NewLine(this.BLP, true),
                ];
        }

        new
        public BoundaryPointsByFrame TranslatePoints(Transform translation)
        {
            BoundaryPointsByFrame fbp = new();

            //by frames
            if (this.BLPbyFrameBP != null)
                fbp.BLPbyFrameBP = translation?.OfPoint(this.BLPbyFrameBP);

            if (this.BCPbyFrameBP != null)
                fbp.BCPbyFrameBP = translation?.OfPoint(this.BCPbyFrameBP);

            if (this.BRPbyFrameBP != null)
                fbp.BRPbyFrameBP = translation?.OfPoint(this.BRPbyFrameBP);

            if (this.TLPbyFrameBP != null)
                fbp.TLPbyFrameBP = translation?.OfPoint(this.TLPbyFrameBP);

            if (this.TCPbyFrameBP != null)
                fbp.TCPbyFrameBP = translation?.OfPoint(this.TCPbyFrameBP);

            if (this.TRPbyFrameBP != null)
                fbp.TRPbyFrameBP = translation?.OfPoint(this.TRPbyFrameBP);

            //base
            BoundaryPoints bp = base.TranslatePoints(translation);

            // The base fields come from the base copy; the tessellated list is assigned directly,
            // because base.TranslatePoints has already built a new one.
            fbp.W = bp.W;
            fbp.H = bp.H;
            fbp.Depth = bp.Depth;
            fbp.BLP = bp.BLP;
            fbp.BCP = bp.BCP;
            fbp.BRP = bp.BRP;
            fbp.TLP = bp.TLP;
            fbp.TCP = bp.TCP;
            fbp.TRP = bp.TRP;
            fbp.C = bp.C;
            fbp.LeftToRightV = bp.LeftToRightV;
            fbp.BottomToTop = bp.BottomToTop;

            fbp.TessalatedPoints = bp.TessalatedPoints;

            return fbp;
        }

    }
}
