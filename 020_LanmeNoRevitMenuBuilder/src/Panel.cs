/*
 * Describes one ribbon panel by name and title with its pulldown buttons; MenuCreator fills
 * CreatedPanel.
 */
using System.Collections.Generic;

namespace LanmeNo.Revit.MenuBuilder
{
    using Autodesk.Revit.UI;

    public class Panel
    {
        public string Name;
        public string Title;

        public RibbonPanel CreatedPanel;

        public List<DropDownButton> Items = new List<DropDownButton>();

        public Panel(string name, string title)
        {
            this.Name = name;
            this.Title = title;
        }
    }
}
