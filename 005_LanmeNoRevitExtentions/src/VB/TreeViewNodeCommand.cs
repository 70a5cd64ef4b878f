/*
 * Pairs a TreeViewNodeCommandType with any value; the value is taken by reference but only read,
 * never written back to the caller.
 */
namespace LanmeNo.Revit.Extentions.VB
{
	public class TreeViewNodeCommand
	{
		public TreeViewNodeCommandType Type;

		public object Value;

		public TreeViewNodeCommand(TreeViewNodeCommandType oType, ref object oValue)
		{
			Type = oType;
			Value = System.Runtime.CompilerServices.RuntimeHelpers.GetObjectValue(oValue);
		}

		public TreeViewNodeCommand()
		{
		}
	}
}
