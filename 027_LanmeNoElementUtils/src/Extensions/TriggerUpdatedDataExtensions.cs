/*
 * Turns the id sets reported to a Revit updater into element lists, with one method each for
 * added, modified and deleted ids, looking up every id in the updater's document through
 * CollectorUtils.GetElement.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace LanmeNo.ElementUtils.Extensions
{
    public static class TriggerUpdatedDataExtensions
    {
        public static List<Element> GetAddedElements(this UpdaterData data)
        {
            Document doc = data.GetDocument();
            List<Element> elements = new List<Element>();
            // Each id adds exactly one entry and the lookup result is not filtered, so the list
            // keeps the id count and the iteration order.
            foreach (ElementId item in data.GetAddedElementIds())
            {
                elements.Add(CollectorUtils.GetElement(doc,item));
            }
            return elements;
        }

        public static List<Element> GetModifiedElements(this UpdaterData data)
        {
            Document doc = data.GetDocument();
            List<Element> elements = new List<Element>();
            foreach (ElementId item in data.GetModifiedElementIds())
            {
                elements.Add(CollectorUtils.GetElement(doc, item));
            }
            return elements;
        }

        public static List<Element> GetDeletedElements(this UpdaterData data)
        {
            Document doc = data.GetDocument();
            List<Element> elements = new List<Element>();
            foreach (ElementId item in data.GetDeletedElementIds())
            {
                elements.Add(CollectorUtils.GetElement(doc, item));
            }
            return elements;
        }
    }
}
