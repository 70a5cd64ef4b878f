/*
 * Keeps the commands attached to a tree view node in a list, in the order they were added. Adding
 * never replaces a command of the same type, so GetCommand, which returns the first match, finds
 * the earliest one.
 */
using System.Collections.Generic;

namespace LanmeNo.Revit.Extentions.VB
{
	public class TreeViewNodeCommands
	{
		public List<TreeViewNodeCommand> Commands;

		public TreeViewNodeCommands(TreeViewNodeCommandType oType, ref object oValue)
		{
			Commands = new List<TreeViewNodeCommand>();
			Commands.Add(new TreeViewNodeCommand(oType, ref oValue));
		}

		public TreeViewNodeCommands()
		{
			Commands = new List<TreeViewNodeCommand>();
		}

		public void AddCommand(TreeViewNodeCommandType oType, ref object oValue)
		{
			Commands.Add(new TreeViewNodeCommand(oType, ref oValue));
		}

		public void RemoveCommand(TreeViewNodeCommand item)
		{
			Commands.Remove(item);
		}

		/// <summary>
		/// Returns null when no command has the given type, so callers must check the result before
		/// using it.
		/// </summary>
		public TreeViewNodeCommand GetCommand(TreeViewNodeCommandType oCommandType)
		{
			using (List<TreeViewNodeCommand>.Enumerator enumerator = Commands.GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					TreeViewNodeCommand cmd = enumerator.Current;
					if (cmd.Type == oCommandType)
					{
						return cmd;
					}
				}
			}
			return null;
		}
	}
}
