/*
 * Couples one Revit Element with one KeyValue in two public fields, so both travel together as one
 * object.
 */
using LanmeNo.ElementExtentions.StorageClasses;
using Autodesk.Revit.DB;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util {
    public class ElementAndKeyValue {
        public Element Element;
        public KeyValue KeyValue;

        /// <summary>
        /// Assigns both arguments as given, with no null checks.
        /// </summary>
        public ElementAndKeyValue( Element element, KeyValue keyValue ) {
            Element = element;
            KeyValue = keyValue;
        }
    }
}
