/*
 * Draws a bar's centerline curves, seen in its own frame, onto a new bitmap of the options' size
 * and background, labelling each straight segment with the length the lengthProvider formats.
 * The bar's diameter, read from its bar diameter parameter, goes into the bend setbacks.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

using LanmeNo.GeometryAnalyzer.ValueObjects;
using LanmeNo.WorkshopDrawings.Image.CurvesTo2DProvider;

using Autodesk.Revit.DB;

namespace LanmeNo.WorkshopDrawings.Image
{
    public class ImageGenerator
    {
        private readonly Func<double, string> _lengthProvider;
        private readonly ImageGeneratorOptions _options;

        public ImageGenerator(Func<double, string> lengthProvider, ImageGeneratorOptions options)
        {
            _lengthProvider = lengthProvider;
            _options = options;
        }

        public Bitmap Generate(IList<Curve> curves, FrameVectorBase vectors, Element bar)
        {
            var barDiameter = bar.get_Parameter(BuiltInParameter.REBAR_BAR_DIAMETER)?.AsDouble() ?? 0;
            var transform = new CurveTransform(curves.ToList(), vectors, barDiameter, _options);
            var bmp = new Bitmap(_options.Width, _options.Height);
            using (var graphics = Graphics.FromImage(bmp))
            {
                graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
                graphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;
                graphics.Clear(_options.BackgroundColor);
                transform.Draw2D(graphics, _lengthProvider);
            }
            return bmp;
        }
    }
}
