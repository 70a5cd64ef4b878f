/*
 * Classifies ridges as Steeped or NonSteeped and by top or bottom position, with Any as the
 * default value.
 */
namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses
{
    public enum RidgeType
    {
        Any,
        NonSteeped,
        NonSteepedTop,
        NonSteepedBottom,
        SteepedTopRidge,
        SteepedBottomRidge,
        SteepedBottomOrTopRidge
    }
}
