/*
 * Loads, deletes and rewrites the tags a view records as XML in a parameter named by a key.
 * GetViewTags reads the record or gives an empty one, DeleteTags removes each recorded tag still
 * found in the document, and Persist writes the record back under the same key.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using LanmeNo.ElementUtils;
using LanmeNo.Utilities.SerializationUtils;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.WorkShop.SmartTags
{
    /// <summary>
    /// The tags placed in a view the older way: kept as XML in the view's parameter named by the key.
    /// </summary>
    [Serializable]
    public class ViewTags
    {
        public List<ViewTagInstance> TagInstances { get; set; } = new List<ViewTagInstance>();

        public static ViewTags GetViewTags(View view, string key)
        {
            try
            {
                string xml = view?.LookupParameter(key)?.AsString();
                if (!string.IsNullOrWhiteSpace(xml) &&
                    Serializer.DeserializeXml(typeof(ViewTags), xml, true, true) is ViewTags persisted)
                {
                    // Deserialized XML without a list can leave this null; replacing it lets
                    // callers enumerate it directly.
                    persisted.TagInstances ??= new List<ViewTagInstance>();
                    return persisted;
                }
            }
            catch
            {
            }

            // A null view, a missing parameter, and blank or unreadable XML all give an empty
            // record, never null.
            return new ViewTags();
        }

        public void DeleteTags(Document doc)
        {
            foreach (ViewTagInstance tagInstance in (TagInstances ?? new List<ViewTagInstance>()).ToList())
            {
                Element tag = CollectorUtils.GetElement(doc, tagInstance.TagID);
                // Ids no longer found in the document are skipped.
                if (tag != null)
                    DocumentUtils.DeleteElement(tag);
            }
        }

        public void Persist(View view, string key)
        {
            TagInstances ??= new List<ViewTagInstance>();
            view?.LookupParameter(key)?.Set(Serializer.SerializeXml(this));
        }
    }
}
