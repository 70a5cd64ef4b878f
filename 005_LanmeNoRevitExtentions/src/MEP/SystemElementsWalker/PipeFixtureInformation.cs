using System.Collections.Generic;

namespace LanmeNo.Revit.Extentions.MEP.CompleteSystemElementsWalker
{
    /// <summary>
    /// The plumbing fixtures and sprinklers a system tree element serves: SK counts them and
    /// FixturIdList holds the ids of the distinct ones.
    /// </summary>
    public class PipeFixtureInformation
    {
        public int SK;
        public List<long> FixturIdList = new List<long>();
    }
}
