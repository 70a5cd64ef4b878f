/*
 * Expanding a node of the quick-hide tree fills it from the elements under it, grouped by the
 * parameter its placeholder carries.
 */
using System.Collections.Generic;
using LanmeNo.BimCore.Models.BimElement;
using LanmeNo.BimCore.Models.Parameters;
using LanmeNo.BimTreeCore.Models.Tree;

namespace LanmeNo.BimTreeCore.ViewModels.BIM
{
    public partial class QuickHideRepresenterModel
    {
        private void AddChildTreeNodes(TreeNodeVM treeNode, IParamInfo p, IEnumerable<IBimElement> elements)
        {
            TreeNodeChildrenBuilder.AddChildTreeNodes(treeNode, p, elements, _navigationTreeVM?.SelectedParameters, _docH, _taskExecutor, _eventAggregator);
        }
    }
}
