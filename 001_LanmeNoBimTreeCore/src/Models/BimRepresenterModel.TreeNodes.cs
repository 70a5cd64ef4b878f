/*
 * Expanding a node of the navigation tree fills it from the elements under it, grouped by the
 * parameter its placeholder carries.
 */
using System.Collections.Generic;
using LanmeNo.BimCore.Models.BimElement;
using LanmeNo.BimCore.Models.Parameters;
using LanmeNo.BimTreeCore.Models.Tree;

namespace LanmeNo.BimTreeCore.Models
{
    public partial class BimRepresenterModel
    {
        private void AddChildTreeNodes(TreeNodeVM treeNode, IParamInfo p, IEnumerable<IBimElement> elements)
        {
            TreeNodeChildrenBuilder.AddChildTreeNodes(treeNode, p, elements, NavigationTreeVM?.SelectedParameters, _docH, _taskExecutor, _eventAggregator);
        }
    }
}
