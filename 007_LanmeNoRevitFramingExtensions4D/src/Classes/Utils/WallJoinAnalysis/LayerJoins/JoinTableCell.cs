/*
 * A cell of the join table of two walls: the layer of the row's wall and of the column's wall, and
 * how each of them meets the other there (RowConnection is the row layer's state, ColumnConnection
 * the column layer's). A new cell has no connection either way.
 */
using LanmeNo.CompoundStructureExtensions.Classes;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Utils.WallJoinAnalysis.LayerJoins
{
    public class JoinTableCell
    {
        public JoinTableCell(CompoundStructureLayerInfo rowLayer, CompoundStructureLayerInfo columnLayer)
        {
            RowLayer = rowLayer;
            ColumnLayer = columnLayer;
        }

        public CompoundStructureLayerInfo RowLayer { get; }

        public CompoundStructureLayerInfo ColumnLayer { get; }

        public LayerConnectionState RowConnection { get; set; } = LayerConnectionState.None;

        public LayerConnectionState ColumnConnection { get; set; } = LayerConnectionState.None;

        /// <summary>Whether neither layer connects here nor is already taken.</summary>
        public bool IsNotConnectedOrOccupied() =>
            RowConnection != LayerConnectionState.Connects && RowConnection != LayerConnectionState.AlreadyOccupied
            && ColumnConnection != LayerConnectionState.Connects && ColumnConnection != LayerConnectionState.AlreadyOccupied;
    }
}
