/*
 * Does for a bar inside an area or path reinforcement system what the single-rebar generator does.
 * It reads the centerline, derives the drawing frame, draws and saves the picture under the bar's
 * identity, and links the file to the bar as its image. The curve list is passed by reference
 * because GetRebarVectors may reverse each curve, and the drawing uses the result.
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
    public class RebarInSystemImageGenerator
    {
        private readonly Func<double, string> _lengthProvider;
        private readonly ImageToFilePersister _persister;
        private ImageGeneratorOptions _options;

        private RebarInSystemImageGenerator(Func<double, string> lengthProvider,
            ImageToFilePersister persister, ImageGeneratorOptions options)
        {
            _persister = persister;
            _lengthProvider = lengthProvider;
            _options = options;
        }

        public static RebarInSystemImageGenerator Create(Func<double, string> lengthProvider,
            Document doc, string tmpImageFolder, ImageGeneratorOptions options)
        {
            return new RebarInSystemImageGenerator(lengthProvider, new ImageToFilePersister(tmpImageFolder), options);
        }

        public Bitmap Generate(RebarInSystem r)
        {
            // The three flags leave self-intersections unadjusted and keep hooks and bend radii,
            // so the full bent shape is drawn.
            var rebarCurves = r.GetCenterlineCurves(false, false, false);
            var vectors = GetRebarVectors(r, ref rebarCurves);
            var bmp = new ImageGenerator(_lengthProvider, _options).Generate(rebarCurves, vectors, r);
            // The file name comes from the partition and rebar number, so bars that share both
            // overwrite one file.
            var fullPath = _persister.Save(bmp, new RebarImageIdentity(r).Guid);
            RebarImageSetter.Set(r, fullPath);
            return bmp;
        }

        public static FrameVectorBase GetRebarVectors(RebarInSystem r, ref IList<Curve> rebarCurves)
        {
            var rebarNormal = RebarUtils.GetRebarInSystemNormal(r);
            var rebarX = GetXVector(r);
            var v = new FrameVectorBase
            {
                Normal = rebarNormal,
                LeftToRight = rebarX,
            };
            // For Normal (0,0,1) and LeftToRight (0,1,0) the cross product is (-1,0,0), and after
            // negation BottomToTop is (1,0,0).
            v.BottomToTop = v.Normal.CrossProduct(v.LeftToRight).Normalize();
            v.BottomToTop = v.BottomToTop.Negate();
            try
            {
                // With at least two curves, the cross product of the first two gives the bend's
                // turning sense. When IsVectorPointingToSide returns true for it against the
                // normal, each curve is reversed in place. A curve that cannot be reversed is kept
                // as it is, and a failed check changes nothing.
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

        public static XYZ GetXVector(RebarInSystem r)
        {
            // With hooks and bend radii suppressed, the direction of the longest curve becomes the
            // picture's horizontal axis.
            return r.GetCenterlineCurves(false, true, true)
                .OrderByDescending(x => x.ApproximateLength).First().Direction();
        }
    }
}
