/*
 * Maps a bar's 3D centerline curves into bitmap pixels and draws them, labelling each straight
 * segment with its length. The constructor builds the mapping in a fixed order: the frame matrix
 * from the bar's vectors, the bounding box of all curve points in frame coordinates, the font, the
 * centering shift, a uniform scale that fits the box inside the image less a text margin, and
 * finally their product. Each step reads fields set by the earlier ones. Straight lines are drawn
 * and labelled through the segment length calculator, while other curves are tessellated and drawn
 * as short unlabelled lines.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;

using LanmeNo.Geometry;
using LanmeNo.GeometryAnalyzer.ValueObjects;

using Autodesk.Revit.DB;

namespace LanmeNo.WorkshopDrawings.Image.CurvesTo2DProvider
{
    internal class CurveTransform
    {
        readonly List<XYZ> m_points = new List<XYZ>();
        readonly XYZ[] m_boundPoints;
        readonly Matrix4 m_to2DMatrix;
        readonly Matrix4 m_moveToCenterMatrix;
        readonly Matrix4 m_scaleMatrix;
        readonly Matrix4 m_transformMatrix;
        Vector4 m_origin;
        private readonly List<Curve> _curves;
        private readonly FrameVectorBase _rebarVectors;
        private readonly RebarSegmentLengthCalculator _rebarSegmentLengthCalc;
        private readonly ImageGeneratorOptions _options;
        private Font _font;

        public CurveTransform(List<Curve> curves, FrameVectorBase rebarVectors,
            double barDiameter,
            ImageGeneratorOptions options
            )
        {
            _options = options;
            _rebarVectors = rebarVectors;
            _curves = curves;
            m_points = CurveUtils.GetPointsOfCurves(_curves, true, true, false, false);

            m_to2DMatrix = GetTo2DMatrix();
            m_boundPoints = GetBoundsPoints();
            _font = _options.GetFont();
            m_moveToCenterMatrix = GetMoveToCenterMatrix();
            m_scaleMatrix = GetScaleMatrix();
            m_transformMatrix = Get3DTo2DMatrix();
            _rebarSegmentLengthCalc = new RebarSegmentLengthCalculator(curves, rebarVectors.Normal, barDiameter);
        }


        public void Draw2D(Graphics graphics, Func<double, string> lengthProvider)
        {
            Brush brush = _options.GetTextBrush();
            Pen pen = _options.GetLinePen();
            for (var curveIndex = 0; curveIndex < _curves.Count; curveIndex++)

            {
                var c = _curves[curveIndex];
                var start = new Vector4(c.GetEndPoint(0));
                var end = new Vector4(c.GetEndPoint(1));
                start = m_transformMatrix.Transform(start);
                end = m_transformMatrix.Transform(end);
                if (c is Line)
                {

                    // The line is drawn at positions truncated to whole pixels, while the label
                    // uses the unrounded float positions.
                    graphics.DrawLine(
                        pen,
                        new System.Drawing.Point((int)start.X, (int)start.Y),
                        new System.Drawing.Point((int)end.X, (int)end.Y));
                    DrawTextOverSegment(graphics, brush, _font, _rebarSegmentLengthCalc.GetLength(c, curveIndex, lengthProvider),
                        new PointF((float)start.X, (float)start.Y), new PointF((float)end.X, (float)end.Y), true);
                }
                else
                {
                    var tessellationPts = c.Tessellate();
                    if (tessellationPts.Any())
                    {
                        // Consecutive tessellation points are joined pairwise, so an arc becomes a
                        // polyline. A curve whose tessellation is empty draws nothing.
                        var center = m_transformMatrix.Transform(new Vector4(tessellationPts.FirstOrDefault()));
                        foreach (var pt in tessellationPts.Skip(1))
                        {
                            var newPoint = m_transformMatrix.Transform(new Vector4(pt));
                            graphics.DrawLine(
                                pen,
                                new System.Drawing.Point((int)center.X, (int)center.Y),
                                new System.Drawing.Point((int)newPoint.X, (int)newPoint.Y));
                            center = newPoint;
                        }
                    }
                }
            }
        }

        private void DrawTextOverSegment(Graphics gr, Brush brush, Font font,
            string text, PointF p1, PointF p2, bool text_above_segment)
        {
            // Save the graphics state.
            GraphicsState state = gr.Save();
            // Rotate and translate onto the segment.
            float dx = p2.X - p1.X;
            float dy = p2.Y - p1.Y;
            // The angle in degrees lies between -180 and 180. Rotation comes first and the shift
            // to the midpoint is appended after it, so the text box's origin lands on the segment
            // centre.
            var angle = (float)(180 * Math.Atan2(dy, dx) / Math.PI);
            var cx = (p2.X + p1.X) / 2.0f;
            var cy = (p2.Y + p1.Y) / 2.0f;
            gr.RotateTransform(angle, MatrixOrder.Append);
            gr.TranslateTransform(cx, cy, MatrixOrder.Append);

            // A leftward segment, such as (100,50) to (20,50) with angle 180, would give
            // upside-down text. The extra half-turn keeps it readable, and because the turn also
            // swaps sides, the above-or-below choice is inverted to compensate.
            if ((angle > 90) || (angle < -90))
            {
                gr.ScaleTransform(-1, -1);
                text_above_segment = !text_above_segment;
            }


            var string_size = gr.MeasureString(text, font);

            var dy_offset = 0.0f;    // Default position is directly on the line.
            if (text_above_segment)
                dy_offset = -string_size.Height;

            // The box is centred horizontally on the midpoint. When the text is above, the box
            // spans from one text height above the line down to the line itself.
            var rect = new RectangleF(-string_size.Width / 2, dy_offset,
                string_size.Width, string_size.Height);

            using (var format = new StringFormat())
            {
                format.Alignment = StringAlignment.Center;
                format.LineAlignment = StringAlignment.Center;
                gr.DrawString(text, font, brush, rect, format);
            }

            // Restore the graphics state.
            gr.Restore(state);
        }

        public Matrix4 Get3DTo2DMatrix()
        {
            // Applies, in order, the projection into the bar frame, the shift that puts the
            // bounding-box centre at the origin, the uniform scale, and the shift to the image
            // centre (Width/2, Height/2).
            return Matrix4.Multiply(
                            Matrix4.Multiply(
                                Matrix4.Multiply(
                                    m_to2DMatrix.Inverse(),
                                    m_moveToCenterMatrix.Inverse()),
                                m_scaleMatrix
                                ),
                                new Matrix4(new Vector4(_options.Width / 2, _options.Height / 2, 0)
                            ));
        }

        public Matrix4 GetTo2DMatrix()
        {
            // Built from LeftToRight, BottomToTop and Normal. Its inverse expresses a model point
            // in that frame, where X and Y lie in the drawing plane and Z along the normal is not
            // used.
            var matrix = new Matrix4(
                new Vector4(_rebarVectors.LeftToRight),
                new Vector4(_rebarVectors.BottomToTop),
                new Vector4(_rebarVectors.Normal));
            return matrix;
        }

        public Matrix4 GetMoveToCenterMatrix()
        {
            var bounds = GetBoundsPoints();
            var min = bounds[0];
            var max = bounds[1];
            // Only the X and Y of the box centre are used; Z is zero because depth along the
            // normal is not drawn.
            var xyz = new XYZ((min.X + max.X) / 2, (min.Y + max.Y) / 2, 0);
            return new Matrix4(new Vector4(xyz.X, xyz.Y, 0));
        }

        public XYZ[] GetBoundsPoints()
        {
            Matrix4 invertedTransform = m_to2DMatrix.Inverse();
            double minX = 0;
            double maxX = 0;
            double minY = 0;
            double maxY = 0;
            bool first = true;
            foreach (XYZ pt in m_points)
            {
                Vector4 point4 = new Vector4(pt);
                Vector4 pt2d = invertedTransform.Transform(point4);

                if (first)
                {
                    minX = maxX = pt2d.X;
                    minY = maxY = pt2d.Y;
                    first = false;
                }
                else
                {
                    // else-if is enough because min never exceeds max, so a value below min cannot
                    // also be above max.
                    if (pt2d.X < minX)
                        minX = pt2d.X;
                    else if (pt2d.X > maxX)
                        maxX = pt2d.X;

                    if (pt2d.Y < minY)
                        minY = pt2d.Y;
                    else if (pt2d.Y > maxY)
                        maxY = pt2d.Y;
                }
            }

            return new XYZ[2] { new XYZ(minX, minY, 0), new XYZ(maxX, maxY, 0) };
        }

        public Matrix4 GetScaleMatrix()
        {
            // A zero extent gives an infinite factor. For a straight bar lying along LeftToRight
            // the height is zero, so scaleY is infinite and Math.Min later picks scaleX.
            var scaleX = _options.Width / (m_boundPoints[1].X - m_boundPoints[0].X);
            var scaleY = _options.Height / (m_boundPoints[1].Y - m_boundPoints[0].Y);
            using (var bmp = new System.Drawing.Bitmap(1, 1, System.Drawing.Imaging.PixelFormat.Format32bppPArgb))
            using (var tmpGraphics = Graphics.FromImage(bmp))
            {
                tmpGraphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
                tmpGraphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;
                // The 1x1 bitmap only supplies a Graphics to measure one line of text in the
                // chosen font.
                var textSize = tmpGraphics.MeasureString("1", _font);
                // The usable area is the image less two text heights per axis, one on each side
                // after centring. For a 400x300 image, a 20-pixel text height and a 2 by 1 box,
                // scaleX is 360/2 = 180 and scaleY is 260/1 = 260. An image too small for that
                // margin uses its full size.
                if (_options.Width - textSize.Height * 2 > 0 && _options.Height - textSize.Height * 2 > 0)
                {
                    scaleX = (_options.Width - textSize.Height * 2) / (m_boundPoints[1].X - m_boundPoints[0].X);
                    scaleY = (_options.Height - textSize.Height * 2) / (m_boundPoints[1].Y - m_boundPoints[0].Y);
                }
            }

            // Taking the smaller factor keeps the shape's proportions and makes it fit both ways;
            // in the example above the scale is 180.
            return new Matrix4(Math.Min(scaleX, scaleY) * 1);
        }
    }
}
