/*
 * Enumerates the header layouts an opening can be framed with. Each member has three separate
 * identities: the member name used in code, the XmlEnum name that XmlSerializer writes and reads,
 * and the Description text shown to users. The numbers are explicit and skip 3, so casting 3
 * yields an unnamed value, and CustomHeaderType stands apart from the coded layouts. Renaming a
 * member leaves saved XML readable, but changing an XmlEnum name makes previously saved text no
 * longer match any member.
 */
namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening
{
    public enum OpeningHeaderType
    {
        /// <summary>
        /// For the first three members the XML text is a shortened form of the member name; for
        /// example, L1Y0X0Y1Z is written as L1Y0X.
        /// </summary>
        [System.Xml.Serialization.XmlEnum(Name = "L1Y0X")]
        [System.ComponentModel.Description("1H0V0H1Z")]
        L1Y0X0Y1Z = 0,
        [System.Xml.Serialization.XmlEnum(Name = "L2Y0X")]
        [System.ComponentModel.Description("2H0V0H1Z")]
        L2Y0X0Y1Z = 1,
        [System.Xml.Serialization.XmlEnum(Name = "L3Y0X")]
        [System.ComponentModel.Description("3H0V0H1Z")]
        L3Y0X0Y1Z = 2,
        /// <summary>
        /// Numbering jumps from 2 to 4 here; saved numeric values rely on these exact numbers, not
        /// on member order.
        /// </summary>
        [System.Xml.Serialization.XmlEnum(Name = "L1Y2XS1Y")]
        [System.ComponentModel.Description("1H2VS1H3Z")]
        L1Y2XS1Y3Z = 4,
        [System.Xml.Serialization.XmlEnum(Name = "L1Y2XS2Y")]
        [System.ComponentModel.Description("1H2VS2H3Z")]
        L1Y2XS2Y3Z = 5,
        [System.Xml.Serialization.XmlEnum(Name = "L2Y2XS2Y")]
        [System.ComponentModel.Description("2H2VS2H3Z")]
        L2Y2XS2Y3Z = 6,
        [System.Xml.Serialization.XmlEnum(Name = "L1Y2XR1Y")]
        [System.ComponentModel.Description("1H2VE1H3Z")]
        L1Y2XR1Y3Z = 7,
        [System.Xml.Serialization.XmlEnum(Name = "L1Y2XR2Y")]
        [System.ComponentModel.Description("1H2VE2H3Z")]
        L1Y2XR2Y3Z = 8,
        [System.Xml.Serialization.XmlEnum(Name = "L2Y2XR1Y")]
        [System.ComponentModel.Description("2H2VE1H3Z")]
        L2Y2XR1Y3Z = 9,
        [System.Xml.Serialization.XmlEnum(Name = "L2Y2XR2Y")]
        [System.ComponentModel.Description("2H2VE2H3Z")]
        L2Y2XR2Y3Z = 10,
        [System.Xml.Serialization.XmlEnum(Name = "L1Y1XR1Y")]
        [System.ComponentModel.Description("1H1VE1H3Z")]
        L1Y1XR1Y3Z = 11,
        [System.Xml.Serialization.XmlEnum(Name = "L1Y1XR2Y")]
        [System.ComponentModel.Description("1H1VE2H3Z")]
        L1Y1XR2Y3Z = 12,
        [System.Xml.Serialization.XmlEnum(Name = "L2Y1XR1Y")]
        [System.ComponentModel.Description("2H1VE1H3Z")]
        L2Y1XR1Y3Z = 13,
        /// <summary>
        /// From here on, several XmlEnum names repeat the full member name (L1Y2XL1Y3Z is written
        /// unchanged), while the earlier ones in this block are truncated.
        /// </summary>
        [System.Xml.Serialization.XmlEnum(Name = "L1Y2XL1Y3Z")]
        [System.ComponentModel.Description("1H2VI1H3Z")]
        L1Y2XL1Y3Z = 14,
        [System.Xml.Serialization.XmlEnum(Name = "L1Y2XL2Y3Z")]
        [System.ComponentModel.Description("1H2VI2H3Z")]
        L1Y2XL2Y3Z = 15,
        [System.Xml.Serialization.XmlEnum(Name = "L2Y2XL1Y3Z")]
        [System.ComponentModel.Description("2H2VI1H3Z")]
        L2Y2XL1Y3Z = 16,
        [System.Xml.Serialization.XmlEnum(Name = "L2Y2XL2Y3Z")]
        [System.ComponentModel.Description("2H2VI2H3Z")]
        L2Y2XL2Y3Z = 17,
        [System.Xml.Serialization.XmlEnum(Name = "L1Y1XL1Y3Z")]
        [System.ComponentModel.Description("1H1VI1H3Z")]
        L1Y1XL1Y3Z = 18,
        [System.Xml.Serialization.XmlEnum(Name = "L1Y1XL2Y3Z")]
        [System.ComponentModel.Description("1H1VI2H3Z")]
        L1Y1XL2Y3Z = 19,
        [System.Xml.Serialization.XmlEnum(Name = "L2Y1XL1Y3Z")]
        [System.ComponentModel.Description("2H1VI1H3Z")]
        L2Y1XL1Y3Z = 20,
        /// <summary>
        /// Here the XML text and the member name differ in more than length: this member is written
        /// as L0Y2XS0Y0Z, so that text, not the member name, is what appears in saved files.
        /// </summary>
        [System.Xml.Serialization.XmlEnum(Name = "L0Y2XS0Y0Z")]
        [System.ComponentModel.Description("0H2VS0H1Z")]
        L0Y2XS0Y1Z = 21,
        /// <summary>
        /// Written to XML as L0Y1XI0Y0Z, not under its own member name.
        /// </summary>
        [System.Xml.Serialization.XmlEnum(Name = "L0Y1XI0Y0Z")]
        [System.ComponentModel.Description("0H1VI0H0Z")]
        L0Y1XL0Y0Z = 22,
        [System.Xml.Serialization.XmlEnum(Name = "L0Y1XE0Y0Z")]
        [System.ComponentModel.Description("0H1VE0H0Z")]
        L0Y1XR0Y0Z = 23,
        /// <summary>
        /// The XML text L0Y1XR0Y0Z belongs to this member (value 24), while the member named
        /// L0Y1XR0Y0Z (value 23) is written as L0Y1XE0Y0Z, so reading the text L0Y1XR0Y0Z back
        /// yields 24.
        /// </summary>
        [System.Xml.Serialization.XmlEnum(Name = "L0Y1XR0Y0Z")]
        [System.ComponentModel.Description("1H1VE0H0Z")]
        L1Y1XR0Y0Z = 24,
        [System.Xml.Serialization.XmlEnum(Name = "L1Y1XI0Y0Z")]
        [System.ComponentModel.Description("1H1VI0H0Z")]
        L1Y1XL0Y0Z = 25,
        /// <summary>
        /// Numbered 26, so Enum.GetValues lists it after value 25, not first among the short codes.
        /// </summary>
        [System.Xml.Serialization.XmlEnum(Name = "L0Y0X")]
        [System.ComponentModel.Description("0H0V0H1Z")]
        L0Y0X0Y1Z = 26,
        [System.Xml.Serialization.XmlEnum(Name = "L0Y3XL0Y3Z")]
        [System.ComponentModel.Description("0H3VI0H3Z")]
        L0Y3XL0Y3Z = 27,
        [System.Xml.Serialization.XmlEnum(Name = "L0Y2XS0Y")]
        [System.ComponentModel.Description("0H2VS0H3Z")]
        L0Y2XS0Y3Z = 28,
        [System.Xml.Serialization.XmlEnum(Name = "L0Y3XS0Y")]
        [System.ComponentModel.Description("0H3VS0H3Z")]
        L0Y3XS0Y3Z = 29,
        [System.Xml.Serialization.XmlEnum(Name = "L1Y2XC1Y")]
        [System.ComponentModel.Description("1H2VC1H3Z")]
        L1Y2XC1Y3Z = 30,
        /// <summary>
        /// These three share the XML prefix L3XS1Y0X and differ only after it; L3XSL1Y0X1Y3Z is
        /// written as L3XS1Y0X11Y.
        /// </summary>
        [System.Xml.Serialization.XmlEnum(Name = "L3XS1Y0X1Y")]
        [System.ComponentModel.Description("3VS1H0V2H3Z")]
        L3XSL1Y0X2Y3Z = 31,
        [System.Xml.Serialization.XmlEnum(Name = "L3XS1Y0X11Y")]
        [System.ComponentModel.Description("3VS1H0V1H3Z")]
        L3XSL1Y0X1Y3Z = 32,
        [System.Xml.Serialization.XmlEnum(Name = "L3XS1Y0X0Y")]
        [System.ComponentModel.Description("3VS1H0V0H3Z")]
        L3XSL1Y0X0Y3Z = 33,
        /// <summary>
        /// This member shares its code with L0Y3XS0Y3Z but adds Special to its XML text; the next
        /// member is written as L1Y3XS1Y, with no Special in its XML text.
        /// </summary>
        [System.Xml.Serialization.XmlEnum(Name = "L0Y3XS0Y3ZSpecial")]
        [System.ComponentModel.Description("0H3VS0H3Z (Fill in the gaps)")]
        L0Y3XS0Y3ZSpecial = 34,
        [System.Xml.Serialization.XmlEnum(Name = "L1Y3XS1Y")]
        [System.ComponentModel.Description("1H3VS1H3Z (Fill in the gaps)")]
        L1Y3XS1Y3ZSpecial = 35,
        [System.Xml.Serialization.XmlEnum(Name = "L1Y2XC0Y")]
        [System.ComponentModel.Description("1H2VC0H3Z")]
        L1Y2XC0Y3Z = 36,
        [System.Xml.Serialization.XmlEnum(Name = "L1Y2XS0Y")]
        [System.ComponentModel.Description("1H2VS0H3Z")]
        L1Y2XS0Y3Z = 37,
        [System.Xml.Serialization.XmlEnum(Name = "L0Y2XL0Y3Z")]
        [System.ComponentModel.Description("0H2VI0H3Z")]
        L0Y2XL0Y3Z = 38,
        [System.Xml.Serialization.XmlEnum(Name = "L0Y2XR0Y")]
        [System.ComponentModel.Description("0H2VE0H3Z")]
        L0Y2XR0Y3Z = 39,
        [System.Xml.Serialization.XmlEnum(Name = "L0Y1XL0Y3Z")]
        [System.ComponentModel.Description("0H1VI0H3Z")]
        L0Y1XL0Y3Z = 40,
        [System.Xml.Serialization.XmlEnum(Name = "L0Y1XR0Y")]
        [System.ComponentModel.Description("0H1VE0H3Z")]
        L0Y1XR0Y3Z = 41,
        [System.Xml.Serialization.XmlEnum(Name = "L0Y3XR0Y")]
        [System.ComponentModel.Description("0H3VE0H3Z")]
        L0Y3XR0Y3Z = 42,
        [System.Xml.Serialization.XmlEnum(Name = "L0Y4XL0Y3Z")]
        [System.ComponentModel.Description("0H4VI0H3Z")]
        L0Y4XL0Y3Z = 43,
        [System.Xml.Serialization.XmlEnum(Name = "L0Y4XR0Y")]
        [System.ComponentModel.Description("0H4VE0H3Z")]
        L0Y4XR0Y3Z = 44,
        /// <summary>
        /// Highest value, 45; a new member needs an unused number and an XmlEnum name distinct from
        /// every other, since reading maps each text back to a single member.
        /// </summary>
        [System.Xml.Serialization.XmlEnum(Name = "CustomHeaderType")]
        [System.ComponentModel.Description("-- Custom Header Type --")]
        CustomHeaderType = 45,
    }
}
