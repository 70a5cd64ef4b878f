using System.Collections.Generic;

namespace LanmeNo.Revit.Extentions.MEP.CompleteSystemElementsWalker
{
    /// <summary>
    /// Ids of the elements of a system tree found to be range pipes and sprinkler leaves.
    /// </summary>
    public class SystemTreeSpecificElements
    {
        public List<long> rangePipes = new List<long>();
        public List<long> sprinklerLeaves = new List<long>();
    }
}
