/*
 * Holds one drop callback and runs it with the Revit UIDocument and the dropped data when Execute
 * is called. Until SetDropAction is called Execute does nothing, and each later call replaces the
 * stored action.
 */
using System;
using LanmeNo.Common.Excecutors.Interfaces;
using Autodesk.Revit.UI;

namespace LanmeNo.Common.Excecutors.Implementations
{
    public class ActionDropHandler : IActionDropHandler, IDropHandler
    {
        private Action<UIDocument, object> _dropAction;

        public void SetDropAction(Action<UIDocument, object> dropAction)
        {
            _dropAction = dropAction;
        }

        public void Execute(UIDocument doc, object data)
        {
            if (_dropAction == null) return;
            _dropAction.Invoke(doc, data);
        }
    }
}
