/*
 * When frame panels are off, marks V connection plate splits to be cut by the connection angle,
 * both in the default configurations and in the frame's V-joined side segments.
 */
using LanmeNo.CollectionExtensions;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using LanmeNo.Revit.FramingExtensions4D.FramingJoins.JoinTypes;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FrameEnds.V;

/// <summary>
/// Settings that will be changed if we don't make panels.
/// </summary>
public class IfDoNotMakePanelsThenVIsCutEnds
{
    /// <summary>
    /// Process default settings.
    /// </summary>
    /// <param name="defaultsFrameInfo">Default frame info from Revit model.</param>
    public void Process(DefaultFrameInfo defaultsFrameInfo)
    {
        // Changes nothing unless DefaultWallFrame exists and FramePanels is false; then every V
        // connection configuration is set.
        if (defaultsFrameInfo?.DefaultWallFrame != null &&
            !defaultsFrameInfo.DefaultCommonFramingSettings.FramePanels)
        {
            defaultsFrameInfo.DefaultWallFrame
                .VConnectionConfigurations
                .GetAllConfigurations()
                .ForEachExt(SetVJoinCutEndByConnectionAngle);
        }
    }

    private void SetVJoinCutEndByConnectionAngle(RotatableConnectionBase vJoinConfig)
    {
        // Configurations without PlatesSplitInfo are left unchanged.
        if (vJoinConfig?.PlatesSplitInfo != null)
        {
            vJoinConfig.PlatesSplitInfo.CutEndByConnectionAngle = true;
        }
    }

    /// <summary>
    /// Process total frame.
    /// </summary>
    /// <param name="frame">Total frame.</param>
    public void Process(TotalFrame frame)
    {
        if (frame != null)
        {
            // The is false pattern also skips null info or settings; side segments hold their own
            // connection configs, so they are set in addition to the defaults.
            if (frame.DefaultFrameInfo?.DefaultCommonFramingSettings?.FramePanels is false)
            {
                Process(frame.DefaultFrameInfo);

                if (frame.SideSegments != null)
                {
                    foreach (var segment in frame.SideSegments.FindAll(x => x.JoinType.IsVJoin()))
                    {
                        SetVJoinCutEndByConnectionAngle(segment.ConnectionConfig);
                    }
                }
            }
        }
    }
}
