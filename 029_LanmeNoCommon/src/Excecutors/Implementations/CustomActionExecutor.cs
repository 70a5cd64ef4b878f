/*
 * Idling executor that calls beforeStart before every queued action and afterFinish after it. If
 * the action throws, afterFinish is skipped, because the exception leaves RunTask first.
 */
using System;
using Autodesk.Revit.UI;

namespace LanmeNo.Common.Excecutors.Implementations
{
    public class CustomActionExecutor: ActionExecutor
    {
        private readonly Action _beforeStart;
        private readonly Action _afterFinish;

        public CustomActionExecutor(UIApplication uiApp,Action beforeStart, Action afterFinish) : base(uiApp)
        {
            _beforeStart = beforeStart;
            _afterFinish = afterFinish;
        }
        protected override void RunTask(Action task)
        {
            _beforeStart?.Invoke();
            base.RunTask(task);
            _afterFinish?.Invoke();
        }
    }
}
