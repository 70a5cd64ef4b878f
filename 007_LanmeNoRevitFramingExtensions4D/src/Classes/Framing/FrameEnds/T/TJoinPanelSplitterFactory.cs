/*
 * Chooses the T-join splitter for a wall's frame. Frames with FramePanels set get
 * TJoinPanelSplitter and others get TJoinPanelSplitterObsoleteFramePanels, both built from the
 * manager's frame, connection info, profile and host document.
 */
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FrameEnds.T;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FrameEnds.T;

public static class TJoinPanelSplitterFactory
{
    public static TJoinPanelSplitterBase Create(WallFramingManager frameManager)
    {
        if (frameManager.Frame.SplitTConnectionByTButtSettings())
        {
            return new TJoinPanelSplitter(frameManager.Frame, frameManager.WallConnectionInfo, frameManager.FrameHostProfile, frameManager.FrameHost.Document);
        }
        return new TJoinPanelSplitterObsoleteFramePanels(frameManager.Frame, frameManager.WallConnectionInfo, frameManager.FrameHostProfile, frameManager.FrameHost.Document);
    }

    /// <summary>
    /// Only reads the FramePanels flag of the frame's default common settings.
    /// </summary>
    public static bool SplitTConnectionByTButtSettings(this TotalFrame frame)

    {
        return frame.DefaultFrameInfo.DefaultCommonFramingSettings.FramePanels;
    }
}
