using System;
using Autodesk.Revit.UI;

namespace LanmeNo.CommonControls.Models.Commands
{
    /// <summary>A command a floating menu offers: its name, the text and tooltip shown, and what it does with the active document.</summary>
    public class ActionCommandItem
    {
        public string Name { get; set; }

        public string DisplayName { get; set; }

        public string Tooltip { get; set; }

        public Action<UIDocument> CommandActionCallback { get; set; }
    }
}
