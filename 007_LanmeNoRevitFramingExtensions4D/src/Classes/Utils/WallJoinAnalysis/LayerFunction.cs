/*
 * Which layers of a connecting wall a join looks at: all of them, those on the interior side of the
 * core or those on its exterior side.
 */
namespace LanmeNo.Revit.FramingExtensions4D.Classes.Utils.WallJoinAnalysis
{
    public enum LayerFunction
    {
        All,
        Internal,
        External
    }
}
