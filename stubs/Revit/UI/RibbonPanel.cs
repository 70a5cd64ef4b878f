// Stands in for Revit's Autodesk.Revit.UI.RibbonPanel: keeps the items added to it, each shown by a control in its
// Autodesk.Windows panel (stacked items in a row panel, separators as separators).
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.UI
{
    public class RibbonPanel
    {
        private readonly List<RibbonItem> _items = new List<RibbonItem>();

        internal RibbonPanel(string tabName, string name)
        {
            Name = name;
            Title = name;
            Control = new Autodesk.Windows.RibbonPanel { Source = new Autodesk.Windows.RibbonPanelSource { Id = tabName + "%" + name } };
        }

        /// <summary>Stand-in only: the Autodesk.Windows panel that shows this one.</summary>
        internal Autodesk.Windows.RibbonPanel Control { get; }

        public string Name { get; set; }

        public string Title { get; set; }

        /// <summary>The items added, stacked ones included; separators are not items.</summary>
        public IList<RibbonItem> GetItems() => _items.ToList();

        public RibbonItem AddItem(RibbonItemData itemData)
        {
            RibbonItem item = Create(itemData);
            Control.Source.Items.Add(item.Control);
            return item;
        }

        public IList<RibbonItem> AddStackedItems(RibbonItemData itemData1, RibbonItemData itemData2) => AddStacked(itemData1, itemData2);

        public IList<RibbonItem> AddStackedItems(RibbonItemData itemData1, RibbonItemData itemData2, RibbonItemData itemData3) => AddStacked(itemData1, itemData2, itemData3);

        public void AddSeparator() => Control.Source.Items.Add(new Autodesk.Windows.RibbonSeparator());

        private IList<RibbonItem> AddStacked(params RibbonItemData[] itemData)
        {
            if (itemData.Any(d => d == null)) throw new Autodesk.Revit.Exceptions.ArgumentNullException("itemData");
            var row = new Autodesk.Windows.RibbonRowPanel();
            List<RibbonItem> items = itemData.Select(Create).ToList();
            row.Items.AddRange(items.Select(i => i.Control));
            Control.Source.Items.Add(row);
            return items;
        }

        private RibbonItem Create(RibbonItemData itemData)
        {
            if (itemData == null) throw new Autodesk.Revit.Exceptions.ArgumentNullException("itemData");
            if (_items.Any(i => i.Name == itemData.Name)) throw new Autodesk.Revit.Exceptions.ArgumentException("An item named " + itemData.Name + " is already in panel " + Name + ".");
            string id = Control.Source.Id + "%" + itemData.Name;
            // This stub makes items only from push, split and pulldown button data and throws for
            // any other kind, while Revit's panel also takes other item data, such as combo boxes
            // and text boxes.
            RibbonItem item = itemData switch
            {
                PushButtonData push => new PushButton(push, id),
                SplitButtonData split => new SplitButton(split, id),
                PulldownButtonData pulldown => new PulldownButton(pulldown, id),
                _ => throw new Autodesk.Revit.Exceptions.ArgumentException("The stand-in panel takes push, pulldown and split buttons only.")
            };
            _items.Add(item);
            return item;
        }
    }
}
