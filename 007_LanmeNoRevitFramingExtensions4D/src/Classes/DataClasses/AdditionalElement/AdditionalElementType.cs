/*
 * Two enums classify additional framing elements: by orientation or block kind, and a horizontal
 * one as standard or external.
 */
namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement
{
    public enum AdditionalElementType
    {
        Vertical,
        Horizontal,
        Diagonal,
        SupportStudVertical,
        VerticalBlock,
        V_Straight
    }

    public enum AdditionalHorizontalElementType
    {
        Standart,
        AddedAsExternalElement
    }
}
