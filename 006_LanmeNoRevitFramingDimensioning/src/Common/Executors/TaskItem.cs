/*
 * Pairs a queued action with the callback that the idle-time executor calls with whether the
 * action ran without throwing.
 */
using Autodesk.Revit.UI;

namespace LanmeNo.Revit.FramingDimensioning.Common.Executors
{
    public class TaskItem
    {
        public TaskItem(Action<UIApplication> action, Action<bool> callback)
        {
            Action = action;
            Callback = callback;
        }

        public Action<UIApplication> Action { get; set; }
        public Action<bool> Callback { get; set; }
    }
}
