/*
 * A stud the user moved keeps the move on its framing beam ("MoveThisElement" with the distance in
 * "MoveDistanceThisElement", cleared by MovedStudsRestoreService); each update places it again on its
 * calculated line moved by that distance along the frame.
 */
using Autodesk.Revit.DB;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Studs.Services;

public static class MoveStudService
{
    public const string MoveStudSettingKey = "MoveThisElement";

    public const string MoveDistanceSettingKey = "MoveDistanceThisElement";

    /// <summary>
    /// The line moved by the framing beam's recorded distance along leftToRight; the line itself when the beam
    /// was not moved.
    /// </summary>
    public static T MoveStudLineIfHasSettings<T>(T line, FramingBeam framingBeam, XYZ leftToRight) where T : Curve
    {
        if (line == null || framingBeam == null || leftToRight == null || !framingBeam.GetBoolSetting(MoveStudSettingKey))
            return line;

        double distance = framingBeam.GetDoubleSetting(MoveDistanceSettingKey);
        if (distance == 0)
            return line;

        return line.CreateTransformed(Transform.CreateTranslation(leftToRight.Normalize() * distance)) as T ?? line;
    }
}
