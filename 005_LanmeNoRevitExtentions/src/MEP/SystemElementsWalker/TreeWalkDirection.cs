/*
 * Stores a walk direction fixed at construction and maps it to a direction string and to Revit
 * connector flow types for the outgoing and incoming sides.
 */
using Autodesk.Revit.DB;
namespace LanmeNo.Revit.Extentions.MEP.CompleteSystemElementsWalker
{
    public partial class TreeWalkDirection
    {
        public enum Direction
        {
            Supply,
            Return,
            Bidirectional
        }

        Direction direction;

        public Direction WalkDirection
        {
            get => direction;
        }

        public TreeWalkDirection(Direction direction)
        {
            this.direction = direction;
        }
        /// <summary>
        /// Supply maps to supplyDirection. Return and Bidirectional both map to returnDirection.
        /// </summary>
        public string GetDirection()
        {
            if (direction == Direction.Supply)
            {
                return SystemGlobalParameters.supplyDirection;
            }
            else
            {
                return SystemGlobalParameters.returnDirection;
            }
        }

        /// <summary>
        /// Supply treats Out as the outgoing side, and any other direction treats In as outgoing.
        /// GetFlowIn always returns the opposite of this value.
        /// </summary>
        public FlowDirectionType GetFlowOut()
        {
            if (direction == Direction.Supply)
            {
                return FlowDirectionType.Out;
            }
            else
            {
                return FlowDirectionType.In;
            }
        }

        public FlowDirectionType GetFlowIn()
        {
            if (direction == Direction.Supply)
            {
                return FlowDirectionType.In;
            }
            else
            {
                return FlowDirectionType.Out;
            }
        }
    }
}
