/*
 * Recursive helpers over WinForms TreeNode trees for check propagation, leaf gathering, saving and
 * restoring expand state, and copying only the checked branches. Both counting methods count
 * leaves only: CountAllDescendantNodes counts every leaf below a node, and
 * CountSelectedDescendantNodes counts the checked ones, counting a leaf as itself. checkParents,
 * GetLeafNodes and GetOnlySelected use these counts to decide whether a branch is partly or fully
 * checked. GetExpandedPaths records the FullPath strings that ExpandPath later matches as prefixes
 * to expand the tree again.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;

namespace LanmeNo.Revit.Extentions.VB
{
	[StandardModule]
	public sealed class TreeNodeExtensions
	{
		/// <summary>
		/// Copies the node's Checked state to every descendant, depth first.
		/// </summary>
		public static void checkNodes(ref TreeNode node)
		{
			IEnumerator enumerator = default;
			try
			{
				enumerator = node.Nodes.GetEnumerator();
				while (enumerator.MoveNext())
				{
					TreeNode n = (TreeNode)enumerator.Current;
					n.Checked = node.Checked;
					checkNodes(ref n);
				}
			}
			finally
			{
				if (enumerator is IDisposable)
				{
					(enumerator as IDisposable).Dispose();
				}
			}
		}

		/// <summary>
		/// A node becomes checked when any leaf below it is checked; a leaf keeps its own state.
		/// The same rule is then applied up through each ancestor to the root, so one checked leaf
		/// checks its whole ancestor chain.
		/// </summary>
		public static void checkParents(ref TreeNode node)
		{
			node.Checked = CountSelectedDescendantNodes(ref node) > 0;
			if (node.Parent != null)
			{
				TreeNode n = node.Parent;
				checkParents(ref n);
			}
		}

		public static IEnumerable<TreeNode> GetLeafNodes(ref TreeNode rootNode)
		{
			bool selectedOnly = false;
			return GetLeafNodes(ref rootNode, selectedOnly);
		}

		/// <summary>
		/// With selectedOnly, an unchecked node drops its whole subtree. With treatFullAsLeafs as
		/// well, a node whose leaves are all checked is returned itself instead of its leaves: a
		/// folder with 3 of 3 leaves checked yields the folder, and with 2 of 3 it yields the two
		/// checked leaves.
		/// </summary>
		public static IEnumerable<TreeNode> GetLeafNodes(ref TreeNode rootNode, bool selectedOnly, bool treatFullAsLeafs = false)
		{
			IEnumerator enumerator = default;
			List<TreeNode> listOfLeafNodes = new List<TreeNode>();
			if (!selectedOnly || rootNode.Checked)
			{
				if (rootNode.Nodes.Count > 0 && (!selectedOnly || !treatFullAsLeafs || CountAllDescendantNodes(ref rootNode) != CountSelectedDescendantNodes(ref rootNode)))
				{
					try
					{
						enumerator = rootNode.Nodes.GetEnumerator();
						while (enumerator.MoveNext())
						{
							object _node = RuntimeHelpers.GetObjectValue(enumerator.Current);
							TreeNode treeNode = (TreeNode)_node;
							listOfLeafNodes.AddRange(GetLeafNodes(ref treeNode, selectedOnly, treatFullAsLeafs));
						}
					}
					finally
					{
						if (enumerator is IDisposable)
						{
							(enumerator as IDisposable).Dispose();
						}
					}
				}
				else
				{
					listOfLeafNodes.Add(rootNode);
				}
			}
			return listOfLeafNodes;
		}

		/// <summary>
		/// Returns the FullPath of each expanded node that has no expanded child; a collapsed node
		/// gives nothing. With A and A\B expanded and A\C collapsed, the result is only A\B's path.
		/// </summary>
		public static List<string> GetExpandedPaths(ref TreeNode node)
		{
			List<string> treeNodes = new List<string>();
			IEnumerator enumerator = default;
			if (node.IsExpanded)
			{
				if ((from n in node.Nodes.Cast<object>().Select(delegate(object n)
						{
							return (TreeNode)n;
						}).Where(delegate(TreeNode n)
						{
							return n.IsExpanded;
						})
					select n).Count() > 0)
				{
					try
					{
						enumerator = node.Nodes.GetEnumerator();
						while (enumerator.MoveNext())
						{
							TreeNode n2 = (TreeNode)enumerator.Current;
							treeNodes.AddRange(GetExpandedPaths(ref n2));
						}
					}
					finally
					{
						if (enumerator is IDisposable)
						{
							(enumerator as IDisposable).Dispose();
						}
					}
				}
				else
				{
					treeNodes.Add(node.FullPath);
				}
			}
			return treeNodes;
		}

		/// <summary>
		/// Counts leaves, not all nodes: X with leaves x1 and x2, plus a leaf Y, gives 3, and a
		/// leaf itself gives 0. The checked addition throws on overflow.
		/// </summary>
		public static int CountAllDescendantNodes(ref TreeNode node)
		{
			int cnt = default(int);
			IEnumerator enumerator = default;
			try
			{
				enumerator = node.Nodes.GetEnumerator();
				while (enumerator.MoveNext())
				{
					TreeNode n = (TreeNode)enumerator.Current;
					if (n.Nodes.Count > 0)
					{
						cnt = checked(cnt + CountAllDescendantNodes(ref n));
					}
					else
					{
						cnt = checked(cnt + 1);
					}
				}
			}
			finally
			{
				if (enumerator is IDisposable)
				{
					(enumerator as IDisposable).Dispose();
				}
			}
			return cnt;
		}

		/// <summary>
		/// Unlike CountAllDescendantNodes, a checked leaf counts itself, giving 1; the Checked
		/// state of an inner node is ignored.
		/// </summary>
		public static int CountSelectedDescendantNodes(ref TreeNode node)
		{
			int result = default(int);
			if (node.Nodes.Count > 0)
			{
				IEnumerator enumerator = default;
				try
				{
					enumerator = node.Nodes.GetEnumerator();
					while (enumerator.MoveNext())
					{
						TreeNode n = (TreeNode)enumerator.Current;
						result = checked(result + CountSelectedDescendantNodes(ref n));
					}
				}
				finally
				{
					if (enumerator is IDisposable)
					{
						(enumerator as IDisposable).Dispose();
					}
				}
			}
			else
			{
				result = Conversions.ToInteger(Interaction.IIf(node.Checked, 1, 0));
			}
			return result;
		}

		/// <summary>
		/// Returns a detached copy of node that holds only the children with a checked leaf. When
		/// node has a Tag and all of its leaves are checked, no children are copied and the copy
		/// stands alone for the full branch.
		/// </summary>
		public static TreeNode GetOnlySelected(ref TreeNode node, bool treatFullAsLeafs = false)
		{
			TreeNode cnode = (TreeNode)node.Clone();
			cnode.Nodes.Clear();
			IEnumerator enumerator = default;
			try
			{
				enumerator = node.Nodes.GetEnumerator();
				while (enumerator.MoveNext())
				{
					TreeNode n = (TreeNode)enumerator.Current;
					if (CountSelectedDescendantNodes(ref n) > 0 && (node.Tag == null || CountAllDescendantNodes(ref node) != CountSelectedDescendantNodes(ref node)))
					{
						cnode.Nodes.Add(GetOnlySelected(ref n, treatFullAsLeafs));
					}
				}
			}
			finally
			{
				if (enumerator is IDisposable)
				{
					(enumerator as IDisposable).Dispose();
				}
			}
			return cnode;
		}

		/// <summary>
		/// Expands every node whose FullPath is a prefix of path, walking down from this node; a
		/// node that does not match stops the descent into its subtree.
		/// </summary>
		public static void ExpandPath(ref TreeNode node, string path)
		{
			IEnumerator enumerator = default;
			if (path.StartsWith(node.FullPath))
			{
				node.Expand();
				try
				{
					enumerator = node.Nodes.GetEnumerator();
					while (enumerator.MoveNext())
					{
						TreeNode n = (TreeNode)enumerator.Current;
						ExpandPath(ref n, path);
					}
				}
				finally
				{
					if (enumerator is IDisposable)
					{
						(enumerator as IDisposable).Dispose();
					}
				}
			}
		}

		/// <summary>
		/// Looks only at direct children and stops at the first whose Name matches exactly,
		/// case-sensitive.
		/// </summary>
		public static bool ContainsChild(ref TreeNode node, string name)
		{
			IEnumerator enumerator = default;
			bool result = false;
			try
			{
				enumerator = node.Nodes.GetEnumerator();
				while (true)
				{
					if (enumerator.MoveNext())
					{
						if (!(Operators.CompareString(((TreeNode)enumerator.Current).Name, name, false) == 0))
						{
							continue;
						}
						result = true;
					}
					break;
				}
			}
			finally
			{
				if (enumerator is IDisposable)
				{
					(enumerator as IDisposable).Dispose();
				}
			}
			return result;
		}

		/// <summary>
		/// Returns every direct child with that exact Name, in tree order, or an empty list when
		/// there is none.
		/// </summary>
		public static IEnumerable<TreeNode> GetChildren(ref TreeNode node, string name)
		{
			List<TreeNode> treeNodes = new List<TreeNode>();
			IEnumerator enumerator = default;
			try
			{
				enumerator = node.Nodes.GetEnumerator();
				while (enumerator.MoveNext())
				{
					TreeNode n = (TreeNode)enumerator.Current;
					if (Operators.CompareString(n.Name, name, false) == 0)
					{
						treeNodes.Add(n);
					}
				}
			}
			finally
			{
				if (enumerator is IDisposable)
				{
					(enumerator as IDisposable).Dispose();
				}
			}
			return treeNodes;
		}
	}
}
