/*
 * Groups element hosts that lie together into host systems.
 */
using System.Collections.Generic;

namespace LanmeNo.Revit.InsertExtensions.Model.Base
{
    public interface IElementHostSystemGrouper
    {
        List<ElementHostSystem> GroupElementsIntoHostSystems(IEnumerable<ElementHost> elementHosts, double maximalDistance);
    }
}
