/*
 * Puts tree nodes whose TAG matches a placement-order type first, in that order, then the rest in
 * their original order; a static helper makes a tree both drag source and drop target.
 */
using LanmeNo.CommonControls.UI.TreeConfiguration.Classes;
using System.Linq;
using System.Windows;
using LanmeNo.Wpf.Extensions.ObservableCollections;

namespace LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Tabs
{
	public class SmartDetailsTreeNodesDragDropReorderer
	{
		private readonly SmartDetailsPlacementOrder _placementOrder;

		public SmartDetailsTreeNodesDragDropReorderer(SmartDetailsPlacementOrder placementOrder)
		{
			_placementOrder = placementOrder;
		}

		public static void EnableDragDropOrdering(UIElement tree)
		{
			GongSolutions.Wpf.DragDrop.DragDrop.SetIsDragSource(tree, true);
			GongSolutions.Wpf.DragDrop.DragDrop.SetIsDropTarget(tree, true);
		}

		public ObservableCollectionEx<TreeViewNodeProvider> Reorder(
			ObservableCollectionEx<TreeViewNodeProvider> treeNodes
		){
			_placementOrder.Init();
			var list = treeNodes.ToList();
			var ordered = new ObservableCollectionEx<TreeViewNodeProvider>();
			foreach (var type in _placementOrder.Order)
			{
				// Only the first node with a matching TAG moves per type; e.g. order [B, A] over
				// nodes [A, C, B] gives [B, A, C].
				var idx = list.FindIndex(x => x.TAG == type.ToString());
				
				if (idx == -1)
					continue;

				ordered.Add(list[idx]);
				list.RemoveAt(idx);
			}
			list.ForEach(x => ordered.Add(x));
			return ordered;
		}
	}
}
