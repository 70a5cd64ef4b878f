using Autodesk.Revit.DB;
using LanmeNo.Revit.FramingExtensions4D.Classes.Selection;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Parts.Split;

/// <summary>
///     Before a wall's parts are split, the walls standing against it in a T get their parts too (where they have none
///     and can have them), so that their layers meet the split wall's parts as parts.
/// </summary>
public static class TConnectedWallsPartCreator
{
    public static void CreatePartsForTConnectedWallToThisWall(WallAndFrames wallAndFrames)
    {
        try
        {
            var frameHost = wallAndFrames?.FrameHost;
            if (frameHost == null)
            {
                return;
            }

            foreach (var connection in frameHost.GetTTypeConnectionsFromWall(0))
            {
                var tWall = connection.Wall;
                if (tWall != null
                    && PartUtils.GetAssociatedPartMaker(tWall.Document, tWall.Id) == null)
                {
                    LanmeNo.ElementUtils.PartUtilities.PartUtilities.CreateParts(tWall);
                }
            }
        }
        catch
        {
            // ignored: the wall is split without parts on its T-connected walls
        }
    }
}
