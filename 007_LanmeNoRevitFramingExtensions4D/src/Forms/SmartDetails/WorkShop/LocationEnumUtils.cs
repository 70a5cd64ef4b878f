/*
 * Enum helpers for Location values. They filter locations by host category and rule kind when the
 * global tool type reports IsMepHanges. Range checks group each single side with its paired
 * both-sides value, and a paired value can be expanded into its parts.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.Model;
using LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.Model.Configurations;
using LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Rules;

namespace LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop;

public static class LocationEnumUtils
{
    public static bool IsLocationAllowed(Location locationEnum, SDRule rule, BuiltInCategory bicOfHost)
    {
        // Outside that tool type, every location is allowed, whatever the rule or host category.
        if (SmartDetailsGlobalSettings.SmartDetailsToolType.IsMepHanges())
        {
            // Fabrication-part hosts accept only Top, Bottom or TopAndBottom, regardless of rule
            // kind.
            if (SmartDetailSupportedCategories.IfFabricationParts(bicOfHost))
                return locationEnum.IsTopBottomFull();

            // Other hosts need a height point, height line or side rule, and then accept any
            // top/bottom or left/right location. Start/end locations always fail here.
            return (rule.IsHeightPointRule() || rule.IsHeightLineRule() || rule.IsSideRule()) &&
                   (locationEnum.IsTopBottomFull() || locationEnum.IsLeftRightFull());
        }
        return true;
    }

    public static bool IsDoubleSidedLocation(this Location enu) 
        => enu is Location.LeftAndRight or Location.TopAndBottom or Location.StartAndEnd;
    public static bool IsLeftRightFull(this Location enu) 
        => enu is Location.LeftAndRight or Location.Left or Location.Right;
    public static bool IsTopBottomFull(this Location enu)
        => enu is Location.TopAndBottom or Location.Top or Location.Bottom;
    public static bool IsStartEndFull(this Location enu)
       => enu is Location.StartAndEnd or Location.Start or Location.End;
    /// <summary>
    /// Yields the two sides first and then the paired value itself, so TopAndBottom gives Top,
    /// Bottom, TopAndBottom. A single value such as Left gives only Left.
    /// </summary>
    public static IEnumerable<Location> GetLocationOrLocations(this Location location)
    {
        if (location.IsDoubleSidedLocation())
        {
            switch (location)
            {
                case Location.TopAndBottom:
                    yield return Location.Top;
                    yield return Location.Bottom;
                    break;
                case Location.LeftAndRight:
                    yield return Location.Left;
                    yield return Location.Right;
                    break;
                case Location.StartAndEnd:
                    yield return Location.Start;
                    yield return Location.End;
                    break;
            }
        }
        yield return location;
    }
}
