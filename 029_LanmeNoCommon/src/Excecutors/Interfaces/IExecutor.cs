/*
 * Disposable executor bound to a UIApplication that runs an action either directly or through a
 * Revit external event.
 */
using System;
using Autodesk.Revit.UI;
using Autodesk.Revit.DB;

namespace LanmeNo.Common.Excecutors.Interfaces
{
    public interface IExecutor<T> : IDisposable
    {
        UIApplication UiApp
        {
            get; set;
        }

        void Execute(T action);
        void ExecuteWithExternalEvent(T action);
    }
}
