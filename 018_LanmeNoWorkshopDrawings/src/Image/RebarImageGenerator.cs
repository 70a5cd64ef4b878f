/*
 * Turns one Rebar into its shape image. It reads the centerline with hooks and bend arcs, derives
 * an in-plane drawing frame, draws the curves, saves the picture under the bar's
 * partition-and-number name and links that file to the bar as its image. GetRebarVectors must run
 * before drawing, because it may reverse the curves it is given in place and the drawing uses that
 * list.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

using LanmeNo.ElementUtils;
using LanmeNo.Geometry;
using LanmeNo.Geometry.Extensions;
using LanmeNo.GeometryAnalyzer.ValueObjects;

using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;

namespace LanmeNo.WorkshopDrawings.Image
{
    public class RebarImageGenerator
    {
        private readonly Func<double, string> _lengthProvider;
        private readonly ImageToFilePersister _persister;
        private ImageGeneratorOptions _options;

        private RebarImageGenerator(Func<double, string> lengthProvider,
            ImageToFilePersister persister, ImageGeneratorOptions options)
        {
            _persister = persister;
            _lengthProvider = lengthProvider;
            _options = options;
        }

        public static RebarImageGenerator Create(Func<double, string> lengthProvider,
            Document doc, string tmpImageFolder, ImageGeneratorOptions options)
        {
            return new RebarImageGenerator(lengthProvider, new ImageToFilePersister(tmpImageFolder), options);
        }

        public Bitmap Generate(Rebar r)
        {
            // Hooks and bend radii are kept so the picture shows the full bent shape, and all
            // multiplanar curves are included.
            var rebarCurves = r.GetCenterlineCurves(adjustForSelfIntersection: false,
                suppressHooks: false,
                suppressBendRadius: false,
                multiplanarOption: MultiplanarOption.IncludeAllMultiplanarCurves, 0);
            var vectors = GetRebarVectors(r, ref rebarCurves);
            var bmp = new ImageGenerator(_lengthProvider, _options).Generate(rebarCurves, vectors, r);
            // Bars with the same partition and number share one file name, so a later bar
            // overwrites the earlier file.
            var fullPath = _persister.Save(bmp, new RebarImageIdentity(r).Guid);
            // Creating or reloading the image type and setting the bar's image parameter change
            // the document, so this needs an open transaction.
            RebarImageSetter.Set(r, fullPath);
            return bmp;
        }

        public static FrameVectorBase GetRebarVectors(Rebar r, ref IList<Curve> rebarCurves)
        {
            var rebarNormal = RebarUtils.GetRebarNormal(r);
            var rebarX = GetXVector(r);
            var v = new FrameVectorBase
            {
                Normal = rebarNormal,
                LeftToRight = rebarX,
            };
            // BottomToTop is the negated cross product of Normal and LeftToRight. For Normal
            // (0,0,1) and LeftToRight (1,0,0) the cross product is (0,1,0), so BottomToTop becomes
            // (0,-1,0).
            v.BottomToTop = v.Normal.CrossProduct(v.LeftToRight).Normalize();
            v.BottomToTop = v.BottomToTop.Negate();
            try
            {
                // The cross product of the first two curves gives the bar's turning sense, and
                // when IsVectorPointingToSide returns true for it against the normal, every curve
                // is replaced by its reversed copy. Fewer than two curves skip this step. A curve
                // that cannot be reversed keeps its direction, and a failed check changes nothing.
                if (rebarCurves.Count > 1)
                {
                    var shouldIInvertBecauseZDirectionIsOutwards = VectorUtils
                        .IsVectorPointingToSide(
                            VectorUtils.GetVectorOfCurve(rebarCurves[0])
                                .CrossProduct(VectorUtils.GetVectorOfCurve(rebarCurves[1]))
                                .Normalize(),
                            v.Normal,
                            0);
                    if (shouldIInvertBecauseZDirectionIsOutwards)
                    {
                        for (int curveIndex = 0; curveIndex < rebarCurves.Count; curveIndex++)
                        {
                            try
                            {
                                rebarCurves[curveIndex] =
                                    rebarCurves[curveIndex].CreateReversed();
                            }
                            catch { }
                        }
                    }
                }
            }
            catch { }


            return v;
        }
        public static XYZ GetXVector(Rebar r)
        {
            var rebarShape = RebarUtils.GetRebarShape(r);
            // Hooks and bend arcs are suppressed here, so the horizontal axis follows the
            // direction of the longest remaining centerline curve.
            return r.GetCenterlineCurves(false, true, true, MultiplanarOption.IncludeAllMultiplanarCurves, 0)
                .OrderByDescending(x => x.ApproximateLength).First().Direction();
        }
    }
}
