/*
 * Estimates the model-space box of each dimension segment's text by measuring the string with
 * System.Drawing and scaling the result into model units. GetDimensionInfo gathers font, scales
 * and directions once per dimension, and GetBox then uses them for each segment. For width, the
 * type's text size is turned into a font size at a fixed 96 dpi. The measured width is divided by
 * the screen DPI and by 12 to get feet, then multiplied by the width scale and the view scale.
 * DrawBoxes asks the user to pick a dimension and runs the adjuster on it.
 */
using System;
using System.Linq;
using System.Drawing;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using LanmeNo.Geometry;
using LanmeNo.GeometryAnalyzer.ValueObjects;
using LanmeNo.ElementUtils;

namespace LanmeNo.WorkshopDrawings.Dimensioning.Text
{
    public static class TextWidthInRevitUtils
    {
        public static void DrawBoxes(Document doc)
        {
            // Selection is filtered to dimensions; if the first picked element is not a Dimension,
            // dim is null and the adjuster does nothing.
            var dim = SelectionUtils.GetSelectedElementsOrPrompt(new UIDocument(doc),
               new LanmeNo.ElementUtils.SelectionFilter.ElementCategoryFilter(new[] { BuiltInCategory.OST_Dimensions }), "dim").FirstOrDefault() as Dimension;

            new DimensionTextAdjuster().MoveOutOverlaidText(dim);
        }

        public static DimensionSegmentAndBox GetBox(DimensionSegment dimSegment, DimensionTextInfo dimInfo)
        {
            // Measured units divided by DPI give inches, and divided by 12 give feet. 96 measured
            // at 96 dpi gives 1/12 ft, about 0.0833, which at view scale 50 and width scale 1
            // becomes about 4.17 ft in the model.
            double textWidth  = GetStringWidth(dimSegment.ValueString, dimInfo.Font) / GetDpiX() / 12;
            // TextHeight is the paper size of the text; the view scale turns it into model height.
            double textHeight = dimInfo.TextHeight * dimInfo.ViewScale;

            double textWidthScaled = textWidth * dimInfo.TextWidthScale * dimInfo.ViewScale;
            // The box bottom is lifted off TextPosition by this fixed fraction of the text height.
            // The same lift is later added to the stored height.
            double textHeightTopLineAdjust = textHeight * 0.297833333;
            // Points are stored as bottom-left, bottom-right, top-right, top-left relative to the
            // dimension and up vectors.
            XYZ halfWidthLeft = dimSegment.TextPosition - dimInfo.DimensionVector * textWidthScaled / 2 + dimInfo.TextUpVector * textHeightTopLineAdjust;
            XYZ halfWidthRight = dimSegment.TextPosition + dimInfo.DimensionVector * textWidthScaled / 2 + dimInfo.TextUpVector * textHeightTopLineAdjust;
            XYZ d = halfWidthRight + dimInfo.TextUpVector * textHeight;
            XYZ c = halfWidthLeft + dimInfo.TextUpVector * textHeight;
            var result = new DimensionSegmentAndBox(dimSegment, new PointsAndTransform(new System.Collections.Generic.List<XYZ>
                { halfWidthLeft, halfWidthRight, d, c }, dimInfo.Fv));
            // The stored height includes the lift, and MoveOutTextInRun uses it as the step for
            // raising texts.
            result.TextHeight = textHeight + textHeightTopLineAdjust;
            result.TextWidth = textWidthScaled; 
            return  result;
        }

        public static DimensionTextInfo GetDimensionInfo(Dimension dim)
        {
            // The up vector is the negated cross product of the dimension direction and the view
            // direction. For a dimension along X in a view looking along Z, X×Z is -Y, so up is
            // +Y.
            var dimCurveVector = dim.Curve.GetVectorOfCurve();
            return new DimensionTextInfo
            {
                Font = GetFont(dim.DimensionType),
                TextWidthScale = dim.DimensionType.GetParameterValueAsDoubleNotNullable(BuiltInParameter.TEXT_WIDTH_SCALE),
                TextHeight = dim.DimensionType.GetParameterValueAsDoubleNotNullable(BuiltInParameter.TEXT_SIZE),
                DimensionVector = dimCurveVector,
                TextUpVector = dimCurveVector.CrossProduct(dim.View.ViewDirection).Negate(),
                ViewScale = (double)dim.View.Scale,
                Fv = FrameVectorBase.Create(dim.View),
            };
        }



        /// <summary>
        /// Reads the horizontal DPI of the screen device context.
        /// </summary>
        private static float GetDpiX()
        {
            float dpiX;
            using (Graphics graphics = Graphics.FromHwnd(IntPtr.Zero))
            {
                dpiX = graphics.DpiX;
                float dpiY = graphics.DpiY;
            }
            return dpiX;
        }

        /// <summary>
        /// Measures against the screen device context, so the width is in that device's units and
        /// is converted using GetDpiX.
        /// </summary>
        private static double GetStringWidth(string text, Font font)
        {
            double width = 0d;
            using (Graphics graphics = Graphics.FromHwnd(IntPtr.Zero))
            {
                width = graphics.MeasureString(text, font).Width;
            }
            return width;
        }

        public static Font GetFont(Element element)
        {
            string fontFamilyStr = element.get_Parameter(BuiltInParameter.TEXT_FONT).AsString();
            double fontInFeet = element.get_Parameter(BuiltInParameter.TEXT_SIZE).AsDouble();
            bool isBold = element.get_Parameter(BuiltInParameter.TEXT_STYLE_BOLD).AsInteger() == 1;
            bool isItalic = element.get_Parameter(BuiltInParameter.TEXT_STYLE_ITALIC).AsInteger() == 1;
            bool isUnderlined = element.get_Parameter(BuiltInParameter.TEXT_STYLE_UNDERLINE).AsInteger() == 1;
            // Bold, italic and underline parameters set to 1 are combined into one style.
            FontStyle fontStyle = FontStyle.Regular;
            if (isBold)
            {
                fontStyle |= FontStyle.Bold;
            }
            if (isItalic)
            {
                fontStyle |= FontStyle.Italic;
            }
            if (isUnderlined)
            {
                fontStyle |= FontStyle.Underline;
            }
            // A fixed 96 is used here, not the screen DPI: a text size of 0.01 ft gives 0.01 × 12
            // × 96 = 11.52.
            float dpiX = 96;
            float fontSize = (float)(fontInFeet * 12 * dpiX);
            return new Font(fontFamilyStr, fontSize, fontStyle);
        }

        /// <summary>
        /// Values shared by every segment of one dimension, computed once per dimension.
        /// </summary>
        public class DimensionTextInfo
        {
            public Font Font;
            public double TextWidthScale;
            public double TextHeight;
            public XYZ DimensionVector;
            public XYZ TextUpVector ;
            public double ViewScale;
            public FrameVectorBase Fv;
        }
    }
}
