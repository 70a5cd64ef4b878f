/*
 * How a layer of one wall meets a layer of the other in the join table: not at all, passing by it,
 * connecting to it, or not, because the other layer already takes another connection.
 */
namespace LanmeNo.Revit.FramingExtensions4D.Classes.Utils.WallJoinAnalysis.LayerJoins
{
    public enum LayerConnectionState
    {
        None,
        Pass,
        Connects,
        AlreadyOccupied
    }
}
