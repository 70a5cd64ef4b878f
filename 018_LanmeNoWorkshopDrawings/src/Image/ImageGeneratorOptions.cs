/*
 * How a bar's shape image is drawn: the picture size in pixels, the label font, and the colours and
 * width of lines and text. Colours and the font family go through XmlColor and XmlFontFamily so the
 * options can be stored as XML. FontStyle is a field so a combo box can write it in place.
 */
using System.Drawing;

namespace LanmeNo.WorkshopDrawings.Image
{
    public class ImageGeneratorOptions
    {
        public FontStyle FontStyle = FontStyle.Regular;

        public int Width { get; set; } = 400;
        public int Height { get; set; } = 300;
        public XmlFontFamily FontFamily { get; set; } = new XmlFontFamily();
        public float FontSize { get; set; } = 10;
        public XmlColor TextColor { get; set; } = Color.Black;
        public XmlColor LineColor { get; set; } = Color.Black;
        public float LineWidth { get; set; } = 2;
        public XmlColor BackgroundColor { get; set; } = Color.White;

        public Font GetFont() => new Font(FontFamily, FontSize, FontStyle);

        public Brush GetTextBrush() => new SolidBrush(TextColor);

        public Pen GetLinePen() => new Pen(LineColor, LineWidth);
    }
}
