// Stands in for Revit's Autodesk.Revit.UI.PulldownButton: a button whose list holds push buttons and separators.
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.UI
{
    public class PulldownButton : RibbonButton
    {
        private readonly List<PushButton> _items = new List<PushButton>();

        internal PulldownButton(PulldownButtonData pulldownButtonData, string id)
            : this(pulldownButtonData, new Autodesk.Windows.RibbonListButton { Id = id }) { }

        internal PulldownButton(PulldownButtonData pulldownButtonData, Autodesk.Windows.RibbonListButton control)
            : base(pulldownButtonData, control) { }

        private Autodesk.Windows.RibbonListButton ListControl => (Autodesk.Windows.RibbonListButton)Control;

        public PushButton AddPushButton(PushButtonData buttonData)
        {
            if (buttonData == null) throw new Autodesk.Revit.Exceptions.ArgumentNullException("buttonData");
            if (_items.Any(i => i.Name == buttonData.Name)) throw new Autodesk.Revit.Exceptions.ArgumentException("An item named " + buttonData.Name + " is already in " + Name + ".");
            var button = new PushButton(buttonData, Control.Id + "%" + buttonData.Name);
            _items.Add(button);
            ListControl.Items.Add(button.Control);
            return button;
        }

        public void AddSeparator() => ListControl.Items.Add(new Autodesk.Windows.RibbonSeparator());

        /// <summary>The push buttons of the list; separators are not items.</summary>
        public IList<PushButton> GetItems() => _items.ToList();
    }
}
