using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace LanmeNo.Revit.Extentions.Common.Controls.SortMarkClasses.HellperClasses
{
    /// <summary>Items for a list box, taken from one or put into one (its items or its selection).</summary>
    public class MyListBoxItems : List<MyListBoxItem>
    {
        public MyListBoxItems()
        {
        }

        public MyListBoxItems(IEnumerable items) : base(items.OfType<MyListBoxItem>())
        {
        }

        public void Add(object key, string text)
        {
            Add(new MyListBoxItem(key, text));
        }

        /// <summary>Makes the list box collection hold exactly these items.</summary>
        public void ToListBoxItems(IList target)
        {
            target.Clear();
            foreach (MyListBoxItem item in this)
            {
                target.Add(item);
            }
        }
    }
}
