/*
 * Revit drop handler whose action, which receives the UIDocument and an object, is supplied from
 * outside.
 */
using System;
using Autodesk.Revit.UI;
using Autodesk.Revit.DB;

namespace LanmeNo.Common.Excecutors.Interfaces
{
    public interface IActionDropHandler : IDropHandler
    {
        void SetDropAction(Action<UIDocument, object> dropAction);
    }
}
