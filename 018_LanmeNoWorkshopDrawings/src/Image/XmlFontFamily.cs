/*
 * Wraps a font family for XML serialization as a single Family attribute that holds the family
 * name, with implicit conversions to and from FontFamily. A new instance, or one given an unusable
 * name, uses the system default font's family.
 */
using System;
using System.Drawing;
using System.Xml.Serialization;

namespace LanmeNo.WorkshopDrawings.Image
{
    public class XmlFontFamily
    {
        FontFamily _fontFamily = SystemFonts.DefaultFont.FontFamily;

        public XmlFontFamily() { }
        public XmlFontFamily(FontFamily fontFamily)
        {
            _fontFamily = fontFamily;
        }
        public FontFamily ToFontFamily()
        {
            return _fontFamily;
        }
        public void FromFontFamily(FontFamily fontFamily)
        {
            _fontFamily = fontFamily;
        }
        public static implicit operator FontFamily(XmlFontFamily x)
        {
            return x.ToFontFamily();
        }
        public static implicit operator XmlFontFamily(FontFamily c)
        {
            return new XmlFontFamily(c);
        }
        [XmlAttribute]
        public string Family
        {
            get
            {
                return _fontFamily.Name;
            }
            set
            {
                try
                {
                    // The FontFamily constructor throws for a name that is not installed, so a
                    // settings file that names a missing font falls back to the default family
                    // instead of failing.
                    _fontFamily = new FontFamily(value);
                }
                catch (Exception)
                {
                    _fontFamily = SystemFonts.DefaultFont.FontFamily;
                }
            }
        }
    }
}
