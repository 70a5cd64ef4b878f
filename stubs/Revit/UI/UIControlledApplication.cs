// Stands in for Revit's Autodesk.Revit.UI.UIControlledApplication: keeps the ribbon tabs and panels an add-in
// creates while it starts, and shows them in Autodesk.Windows.ComponentManager.Ribbon as Revit's ribbon does.
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.UI
{
    public class UIControlledApplication
    {
        /// <summary>The tab that panels created without a tab name go to.</summary>
        internal const string AddInsTabName = "Add-Ins";

        private readonly Dictionary<string, List<RibbonPanel>> _panels = new Dictionary<string, List<RibbonPanel>>();
        private readonly List<string> _tabNames = new List<string>();

        /// <summary>Stand-in: there is no idle loop, so nothing raises this event.</summary>
        public event System.EventHandler<Autodesk.Revit.UI.Events.IdlingEventArgs> Idling;

        /// <summary>A new application starts with an empty ribbon.</summary>
        public UIControlledApplication()
        {
            Autodesk.Windows.ComponentManager.Ribbon = new Autodesk.Windows.RibbonControl();
            AddTab(AddInsTabName);
        }

        public Autodesk.Revit.ApplicationServices.ControlledApplication ControlledApplication { get; } = new Autodesk.Revit.ApplicationServices.ControlledApplication();

        /// <summary>Stand-in only: the names of the ribbon tabs, in the order they were created, so a host can print the ribbon.</summary>
        public IList<string> RibbonTabNames => _tabNames.ToList();

        public void CreateRibbonTab(string tabName)
        {
            if (string.IsNullOrEmpty(tabName)) throw new Autodesk.Revit.Exceptions.ArgumentNullException("tabName");
            if (_panels.ContainsKey(tabName)) throw new Autodesk.Revit.Exceptions.ArgumentException("Tab " + tabName + " already exists.");
            AddTab(tabName);
        }

        public RibbonPanel CreateRibbonPanel(string panelName) => CreateRibbonPanel(AddInsTabName, panelName);

        public RibbonPanel CreateRibbonPanel(string tabName, string panelName)
        {
            List<RibbonPanel> panels = Panels(tabName);
            if (string.IsNullOrEmpty(panelName)) throw new Autodesk.Revit.Exceptions.ArgumentNullException("panelName");
            if (panels.Any(p => p.Name == panelName)) throw new Autodesk.Revit.Exceptions.ArgumentException("Panel " + panelName + " already exists in tab " + tabName + ".");
            var panel = new RibbonPanel(tabName, panelName);
            panels.Add(panel);
            Autodesk.Windows.ComponentManager.Ribbon.Tabs.First(t => t.Id == tabName).Panels.Add(panel.Control);
            return panel;
        }

        public List<RibbonPanel> GetRibbonPanels() => GetRibbonPanels(AddInsTabName);

        public List<RibbonPanel> GetRibbonPanels(string tabName) => Panels(tabName).ToList();

        private List<RibbonPanel> Panels(string tabName)
        {
            if (tabName == null || !_panels.TryGetValue(tabName, out List<RibbonPanel> panels))
                throw new Autodesk.Revit.Exceptions.ArgumentException("Tab " + tabName + " does not exist.");
            return panels;
        }

        private void AddTab(string tabName)
        {
            _panels[tabName] = new List<RibbonPanel>();
            _tabNames.Add(tabName);
            Autodesk.Windows.ComponentManager.Ribbon.Tabs.Add(new Autodesk.Windows.RibbonTab { Id = tabName, Title = tabName });
        }
    }
}
