/*
 * Clears recorded manual moves from the frames of the selected studs or hosts and regenerates each
 * frame, so the studs return to their generated positions. The move keys are removed from every
 * framing beam in the vertical segment groups and in all cripple managers, and then the frame is
 * updated. The command returns Failed as soon as an update returns true.
 */
using LanmeNo.CollectionExtensions;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update;
using LanmeNo.Revit.FramingExtensions4D.Classes.Selection;
using LanmeNo.Revit.FramingExtensions4D.Classes.Services.Search;
using Autodesk.Revit.UI;
using System.Linq;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Studs.Services;

public class MovedStudsRestoreService
{
    public static Result PromtToRestoreMovedStuds(UIDocument uiDoc)
    {
        foreach (var wh in FramedHostObjectSelectionManager.GetHostsAndFramesFromStudOrHost(uiDoc.Document, uiDoc))
        {
            foreach (TotalFrame? frame in wh.Frames)
            {
                ClearMoveStudSetting(frame);
                if (FramingUpdater.GetUpdaterForFrame(wh.FrameHost, frame).UpdateFrame(frame, true))
                {
                    return Result.Failed;
                }
            }
        }

        return Result.Succeeded;
    }

    /// <summary>
    /// Both segment sources are cleared, because either regular or cripple studs may carry the move
    /// keys.
    /// </summary>
    private static void ClearMoveStudSetting(TotalFrame frame)
    {
        frame.VerticalSegmentGroups.SelectMany(x => x.Segments).SelectMany(y => y.ProfileCurve.GetAllFramingBeams()).ForEachExt(x =>
        {
            x.RemoveSetting("MoveThisElement");
            x.RemoveSetting("MoveDistanceThisElement");
        });

        frame.GetAllCrippleManagers().SelectMany(x => x.GetAllSegments()).SelectMany(y => y.ProfileCurve.GetAllFramingBeams()).ForEachExt(x =>
        {
            x.RemoveSetting("MoveThisElement");
            x.RemoveSetting("MoveDistanceThisElement");
        });
    }
}
