/*
 * Orders profile nodes along a frame edge from left to right, separately for bottom and top node
 * lists.
 */
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using System.Collections.Generic;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Utils
{
    public static class ProfileNodeUtils
    {
        /// <summary>
        /// Left nodes keep their list order and right nodes follow in reverse, so [L1, R1, L2, R2]
        /// becomes [L1, L2, R2, R1]; nodes of other subtypes are left out.
        /// </summary>
        public static List<BottomProfileNode> SortFromLeftToRight(this List<BottomProfileNode> topProfileNodes)
        {
            var sorted = new List<BottomProfileNode?>();
            topProfileNodes.FindAll(x => x is BottomLeftProfileNode).ForEach(y => { sorted.Add(y); });
            for (int i = topProfileNodes.Count - 1; i >= 0; i--)
            {
                if (topProfileNodes[i] is BottomRightProfileNode) sorted.Add(topProfileNodes[i]);
            }
            return sorted;
        }

        /// <summary>
        /// Same ordering for top nodes: left nodes first in order, then right nodes from the end of
        /// the list back to the start.
        /// </summary>
        public static List<TopProfileNode> SortFromLeftToRight(this List<TopProfileNode> topProfileNodes)
        {
            var sorted = new List<TopProfileNode?>();
            topProfileNodes.FindAll(x => x is TopLeftProfileNode).ForEach(y => { sorted.Add(y); });
            for (int i =  topProfileNodes.Count -1; i >=0; i--)
            {
                if (topProfileNodes[i] is TopRightProfileNode) sorted.Add(topProfileNodes[i]);
            }
            return sorted;
        }
    }
}
