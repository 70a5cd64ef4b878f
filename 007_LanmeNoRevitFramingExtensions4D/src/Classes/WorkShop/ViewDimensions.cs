/*
 * Reads, saves and deletes the annotations a workshop view records about itself. GetViewDimensions
 * loads the record, callers change its lists or call the Delete methods, and Persist writes the
 * record back. The Delete methods remove the elements from the document and empty the matching
 * list only in memory, so the parameter still lists the old ids until Persist runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using Autodesk.Revit.DB;
using LanmeNo.Common.Persistance;
using LanmeNo.ElementUtils;
using LanmeNo.Utilities.SerializationUtils;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.WorkShop
{
    /// <summary>
    /// The dimensions, grid annotations and spot dimensions placed in a workshop view, kept as XML in
    /// the view's "AssemblyDimensions" parameter so an update can find and delete them.
    /// </summary>
    [Serializable]
    public class ViewDimensions
    {
        public const string ParameterName = "AssemblyDimensions";

        public List<PersistableElement> DimensionInstances { get; set; } = new List<PersistableElement>();

        public List<ViewGridInstance> GridAnnotationInstances { get; set; } = new List<ViewGridInstance>();

        public ViewSpotDimensions SpotDimensions { get; set; } = new ViewSpotDimensions();

        /// <summary>The view's persisted dimensions; an empty set when the view holds none yet, null without the parameter.</summary>
        public static ViewDimensions GetViewDimensions(View view)
        {
            Parameter parameter = view?.LookupParameter(ParameterName);
            if (parameter == null)
                return null;
            string xml = parameter.AsString();
            if (!string.IsNullOrWhiteSpace(xml))
            {
                try
                {
                    // Blank text, a deserialization exception or a result of another type all end
                    // in an empty set, so an unreadable value is handled like a view with nothing
                    // placed yet.
                    if (Serializer.DeserializeXml(typeof(ViewDimensions), xml, true, true) is ViewDimensions persisted)
                        return persisted;
                }
                catch
                {
                }
            }

            return new ViewDimensions();
        }

        public void Persist(View view)
        {
            // With no view or no such parameter, nothing is written and no error is raised.
            view?.LookupParameter(ParameterName)?.Set(Serializer.SerializeXml(this));
        }

        public List<Dimension> GetDimensions(Document doc)
        {
            // Entries whose element is not a Dimension come back as null from the cast and are
            // dropped, so the result can be shorter than DimensionInstances.
            return DimensionInstances.Select(x => CollectorUtils.GetElement(doc, x.Id) as Dimension).Where(x => x != null).ToList();
        }

        public void DeleteDimensions(Document doc)
        {
            Delete(doc, DimensionInstances);
            // Emptying the list after deleting keeps a later Persist from saving ids of elements
            // that are gone.
            DimensionInstances.Clear();
        }

        public void DeleteGridAnnotations(Document doc)
        {
            Delete(doc, GridAnnotationInstances.Select(x => x.GridAnnotationInView));
            GridAnnotationInstances.Clear();
        }

        public void DeleteSpotDimensions(Document doc)
        {
            Delete(doc, SpotDimensions.SpotDimensions.Select(x => x.SpotDimension));
            SpotDimensions.SpotDimensions.Clear();
        }

        private static void Delete(Document doc, IEnumerable<PersistableElement> elements)
        {
            // Null entries are skipped, such as a grid instance with no annotation recorded, and
            // so are ids that find no element.
            foreach (PersistableElement persisted in elements.Where(x => x != null).ToList())
            {
                Element element = CollectorUtils.GetElement(doc, persisted.Id);
                if (element != null)
                    DocumentUtils.DeleteElement(element);
            }
        }
    }
}
