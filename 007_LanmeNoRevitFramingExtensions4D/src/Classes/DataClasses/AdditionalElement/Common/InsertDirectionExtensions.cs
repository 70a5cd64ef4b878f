/*
 * Turns an insert direction into a vector: OutsideToInside reverses the given left-to-right
 * direction, and every other value returns it unchanged.
 */
using Autodesk.Revit.DB;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Common;

public static class InsertDirectionExtensions
{
    public static XYZ PickDirection(this InsertDirection enu, XYZ leftToRightDirection)
    {
        return enu switch
        {
            InsertDirection.OutsideToInside => leftToRightDirection.Negate(),
            _ => leftToRightDirection
        };
    }
}
