/*
 * Fills intersection resolve types left as Invalid in saved framing settings with the default from
 * the tools settings. For a whole frame it covers both end segments, every frame-end join config
 * of the default wall frame and, when present, every T join. Only Invalid values are changed, so
 * running it again has no effect.
 */
using LanmeNo.CollectionExtensions;
using LanmeNo.Revit.FramingExtensions4D.Classes.Bounding;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;


namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FrameEnds.T;

public class IntersectionResolveTypeMigrator {
    public void Migrate(TotalFrame frame) {
        var defaultResolveType = frame.CommonWallFrameInfo.ToolsSettings.ElementIntersectsBboxResolveType;
        Migrate(frame.GetLeftEndFrameSegment().ConnectionConfig, defaultResolveType);
        Migrate(frame.GetRightEndFrameSegment().ConnectionConfig, defaultResolveType);
        Migrate(frame.DefaultFrameInfo);
        frame.TJoinsManger?.TJoins?.ForEachExt(t => Migrate(t.ConnectionConfig, defaultResolveType));
    }

    public void Migrate(DefaultFrameInfo frameConfiguration) {
        Migrate(frameConfiguration.DefaultWallFrame);
    }

    /// <summary>
    /// Uses this configuration's own tools settings as the default, not the frame's common settings
    /// that are used for end segments and T joins.
    /// </summary>
    public void Migrate(DefaultWallFrameInfo frameConfiguration) {
        frameConfiguration
            .GetAllFrameEndJoinsConnectionConfigs()
            .ForEachExt(c => Migrate(c, frameConfiguration.ToolsSettings.ElementIntersectsBboxResolveType));
    }

    private void Migrate(RotatableConnectionBase connection, ElementIntersectsBoundingBoxResolveType defaultResolveType) {
        if (connection.MiscFrameEndSettings.IntersectionResolveType ==
            ElementIntersectsBoundingBoxResolveType.Invalid) {
            connection.MiscFrameEndSettings.IntersectionResolveType = Get(defaultResolveType);
        }
    }

    /// <summary>
    /// Unlike connection configs, a box takes the default as it is, so a None default stays None
    /// here.
    /// </summary>
    public static void Migrate(OrientedBoundingBoxFromElements box, TotalFrame frame) {
        if (box.IntersectionResolveType == ElementIntersectsBoundingBoxResolveType.Invalid) {
            box.IntersectionResolveType = frame.CommonWallFrameInfo.ToolsSettings.ElementIntersectsBboxResolveType;
        }
    }

    /// <summary>
    /// None is replaced by Move for connection configs; every other default, including Invalid, is
    /// returned unchanged.
    /// </summary>
    private ElementIntersectsBoundingBoxResolveType Get(ElementIntersectsBoundingBoxResolveType defaultResolveType)
    {
        if (defaultResolveType == ElementIntersectsBoundingBoxResolveType.None)
        {
            return ElementIntersectsBoundingBoxResolveType.Move;
        }

        return defaultResolveType;
    }
}
