/*
 * How several layers of one function meet at an internal corner (the layers outside the core that
 * the user joins by hand): they meet in pairs, in order, the first of the row's layers of that
 * function with the first of the column's, the second with the second, and so on. Written from its
 * caller (JoinTable).
 */
using System;
using Autodesk.Revit.DB;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Utils.WallJoinAnalysis.LayerJoins
{
    public static class SameFunctionManyLayersConnectionHelper
    {
        /// <summary>
        /// Whether the row's layer goes on past the column's layer at an internal corner: while the row
        /// layer stands further down its run of same-function layers than the column layer stands in its own.
        /// </summary>
        public static bool ConnectOnInnerCorner(JoinTableCell[,] table, int row, int column)
        {
            var rowIndexInRun = IndexInRun(row, i => table[i, 0].RowLayer.Layer.Function);
            var columnIndexInRun = IndexInRun(column, i => table[0, i].ColumnLayer.Layer.Function);
            return rowIndexInRun > columnIndexInRun;
        }

        /// <summary>How many layers of the same function stand right before the layer at index.</summary>
        private static int IndexInRun(int index, Func<int, MaterialFunctionAssignment> functionAt)
        {
            var function = functionAt(index);
            var count = 0;
            for (var i = index - 1; i >= 0 && functionAt(i) == function; i--)
                count++;
            return count;
        }
    }
}
