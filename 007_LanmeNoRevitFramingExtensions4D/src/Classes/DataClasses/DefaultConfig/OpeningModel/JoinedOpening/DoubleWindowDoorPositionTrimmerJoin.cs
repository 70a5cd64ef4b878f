/*
 * Chooses a side width for a joined window and door trimmer from the items in its Block.
 * GetFirstItemSideWidth takes the first item with a positive count at a joined bottom trimmer
 * right-side position. If there is none, it takes the first such left-side item, and it returns
 * null when neither exists.
 */
using LanmeNo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using LanmeNo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.ViewModel;
using Autodesk.Revit.DB;
using System;
using System.Linq;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.JoinedOpening
{
    public class DoubleWindowDoorPositionTrimmerJoin
    {
        public CustomConnectionBase Block { get; set; }
        public DoubleWindowDoorPositionTrimmerJoin()
        {
            
        }
        /// <summary>
        /// An item with Count 0 is skipped even when its position matches. Any failure in the
        /// lookup or the width calculation is rethrown as InvalidOperationException with the
        /// original as the inner exception.
        /// </summary>
        public
            double? GetFirstItemSideWidth(Document doc, double currentLayerWidth)
        {
            try
            {
                var firstJoinBottomTrimmerWindow = this.Block.Definition.Items.FirstOrDefault(x =>  x.JoinItemDefinition.Position.IsJoinedBottomTrimmerRightSide() && x.JoinItemDefinition.Count > 0);
                if (firstJoinBottomTrimmerWindow != null)
                {
                    return firstJoinBottomTrimmerWindow.GetItemSideWidth(doc, currentLayerWidth);
                }

                var firstJoinBottomTrimmerDoor = this.Block.Definition.Items.FirstOrDefault(x =>  x.JoinItemDefinition.Position.IsJoinedBottomTrimmerLeftSide() && x.JoinItemDefinition.Count > 0);
                if (firstJoinBottomTrimmerDoor != null)
                {
                    return firstJoinBottomTrimmerDoor.GetItemSideWidth(doc, currentLayerWidth);
                }
            }
            catch (Exception exc)
            {
                throw new InvalidOperationException("Failed to compute the join item side width.", exc);
            }
            return null;
        }
    }
}
