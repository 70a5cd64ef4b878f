using System;
using Autodesk.Revit.UI;

namespace LanmeNo.Revit.FramingDimensioning.Common.Executors
{
    /// <summary>
    /// Runs actions against the Revit application when Revit allows it.
    /// </summary>
    public interface IExecutor
    {
        void Execute(Action<UIApplication> action);

        void Execute(Action<UIApplication> action, Action<bool> callback);
    }
}
