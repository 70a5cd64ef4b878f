/*
 * Extension methods on OriginPointType that turn each value into a localized caption and group the
 * values by which end of the element they sit on and whether they lie on a face.
 */
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Details.AdditionalDetails;

public static class OriginPointTypeUtils
{
    /// <summary>
    /// Each named value maps to its own localization key; any other value skips the lookup and
    /// returns the fixed fallback text.
    /// </summary>
    public static string GetCaption(this OriginPointType enu) =>
        enu switch
        {
            OriginPointType.StartPoint => FramingLocalizationUtils.GetString("globalCaptionStartPoint"),
            OriginPointType.EndPoint => FramingLocalizationUtils.GetString("globalCaptionEndPoint"),
            OriginPointType.StartPointOnFace => FramingLocalizationUtils.GetString("globalCaptionStartPointOnFace"),
            OriginPointType.EndPointOnFace => FramingLocalizationUtils.GetString("globalCaptionEndPointOnFace"),
            OriginPointType.StartEndPointCloserToPickedPoint => FramingLocalizationUtils.GetString("globalCaptionStartEndPointCloserToPickedPoint"),
            OriginPointType.StartAndEndPoint => FramingLocalizationUtils.GetString("globalCaptionStartAndEndPoint"),
            _ => "-- No Transaltion --",
        };
    /// <summary>
    /// StartEndPointCloserToPickedPoint and StartAndEndPoint return false here and in IsOnEnd,
    /// since neither names one fixed end.
    /// </summary>
    public static bool IsOnStart(this OriginPointType enu) =>
        enu is OriginPointType.StartPoint or OriginPointType.StartPointOnFace;
    public static bool IsOnEnd(this OriginPointType enu) =>
        enu is OriginPointType.EndPoint or OriginPointType.EndPointOnFace;
    /// <summary>
    /// True for both face variants, whichever end they belong to.
    /// </summary>
    public static bool IsOnPointOnFace(this OriginPointType enu) =>
        enu is OriginPointType.StartPointOnFace or OriginPointType.EndPointOnFace;
}
