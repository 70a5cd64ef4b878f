using System.Collections.Generic;

namespace LanmeNo.Revit.Extentions.Utilities
{
    /// <summary>
    /// Debug output of the updaters: the messages go to the debugger's output, never to the user.
    /// </summary>
    public static class BimDebugger
    {
        public static void dialog(string message)
        {
            System.Diagnostics.Debug.WriteLine(message);
        }

        public static void dialog(List<string> messages)
        {
            foreach (string message in messages)
                dialog(message);
        }
    }
}
