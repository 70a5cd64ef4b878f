/*
 * Wraps a System.Drawing colour so XML serialization can store it as two attributes: the HTML
 * colour string, and the alpha value only when the colour is not fully opaque. The implicit
 * conversions let settings code assign a Color and read one back without naming this type.
 */
using System.Drawing;
using System.Xml.Serialization;

namespace LanmeNo.WorkshopDrawings.Image
{
    public class XmlColor
    {
        Color color_ = Color.Black;

        public XmlColor() { }
        public XmlColor(Color c)
        {
            color_ = c;
        }
        public  Color ToColor()
        {
            return color_;
        }

        public void FromColor(Color c)
        {
            color_ = c;
        }
        public static  implicit operator Color(XmlColor x)
        {
            return x.ToColor();
        }
        public static implicit operator XmlColor(Color c)
        {
            return new XmlColor(c);
        }
        [XmlAttribute]
        public string Web
        {
            get 
            {
                // ColorTranslator.ToHtml carries no alpha, which is why transparency travels in
                // the separate Alpha attribute.
                return ColorTranslator.ToHtml(color_);
            }
            set
            {
                try
                {
                    // Keeping the current alpha here lets Web and Alpha arrive from XML in either
                    // order. An alpha applied first is preserved, and an alpha applied later
                    // rebuilds the colour around it.
                    if (this.Alpha == 255)
                    {
                        color_ = ColorTranslator.FromHtml(value);
                    }
                    else
                    {
                        color_ = Color.FromArgb(
                            (int)this.Alpha,
                            ColorTranslator.FromHtml(value));
                    }
                }
                catch (System.Exception)
                {
                    // A string that cannot be parsed gives opaque black.
                    color_ = System.Drawing.Color.Black;
                }
            }
        }

        [XmlAttribute]
        public byte Alpha
        {
            get { return color_.A; }
            set
            {
                if (value != color_.A)
                {
                    color_ = System.Drawing.Color.FromArgb(
                        (int)value,
                        color_);
                }
            }
        }

        public bool ShouldSerializeAlpha()
        {
            return Alpha < 255;
        }
    }
}
