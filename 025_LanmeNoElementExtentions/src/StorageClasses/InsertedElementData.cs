/*
 * Pairs built by the element overload pass through the item overload, which recreates the list if
 * it is null; Delete finds a pair by the placed element's UniqueId.
 */
using Autodesk.Revit.DB;
using System.Collections.Generic;

namespace LanmeNo.ElementExtentions.StorageClasses
{
    public class InsertedElementData
    {
        /// <summary>
        /// Public and assignable, so it may be null; both AddItem and Delete allow for that.
        /// </summary>
        public List<InsertedElementDataItem> Items;
        public InsertedElementData()
        {
            this.Items = new List<InsertedElementDataItem>();
        }
        public InsertedElementDataItem AddItem(Element RelatedElement, Element InsertedElement)
        {
            var r = new InsertedElementDataItem();
            r.RelatedElement = RelatedElement;
            r.InsertedElement = InsertedElement;
            this.AddItem(r);
            return r;
        }
        public void AddItem(InsertedElementDataItem item) 
        {
            if (this.Items == null)
            {
                this.Items = new List<InsertedElementDataItem>();
            }
            this.Items.Add(item);
        }
        public void Delete(Element Inserted)
        {
            if (Items != null)
            {
                foreach (InsertedElementDataItem item in Items)
                {
                    // Only the first matching pair is removed; returning right after Remove ends
                    // the foreach, which would otherwise throw because the list changed during
                    // enumeration.
                    if (item.InsertedElement.UniqueId == Inserted.UniqueId)
                    {
                        this.Items.Remove(item); return;
                    }
                }
            }
        }
        
    }
}
