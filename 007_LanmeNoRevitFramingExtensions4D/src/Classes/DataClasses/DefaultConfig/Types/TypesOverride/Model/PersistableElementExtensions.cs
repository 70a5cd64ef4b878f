/*
 * Finds the level a stored level (PersistableElement) names in the document: by unique id, or
 * else by name; the stored id, unique id and name are taken from the level found. The special
 * entries (unlimited start or end) stand for no level and count as found.
 */
using System.Linq;
using Autodesk.Revit.DB;
using LanmeNo.Common.Persistance;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Types.TypesOverride.ViewModel;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Types.TypesOverride.Model
{
    public static class PersistableElementExtensions
    {
        /// <summary>The level the entry names (by unique id, else by name); null for none and for the special entries.</summary>
        public static Level FindLevel(this PersistableElement element, Document doc)
        {
            if (element == null || doc == null || element.IsSpecialLevelType())
                return null;
            var levels = new FilteredElementCollector(doc).OfClass(typeof(Level)).Cast<Level>().ToList();
            return levels.FirstOrDefault(x => x.UniqueId == element.Uid) ?? levels.FirstOrDefault(x => x.Name == element.Name);
        }

        /// <summary>Finds the level and takes its id, unique id and name; true when found (or a special entry).</summary>
        public static bool FindAndUpdateType(this PersistableElement element, Document doc)
        {
            if (element == null)
                return false;
            if (element.IsSpecialLevelType())
                return true;
            var level = element.FindLevel(doc);
            if (level == null)
                return false;
            element.Id = level.Id.Value;
            element.Uid = level.UniqueId;
            element.Name = level.Name;
            return true;
        }

        /// <summary>Takes the name of the level the entry names (kept when there is none).</summary>
        public static void RefreshName(this PersistableElement element, Document doc)
        {
            var level = element.FindLevel(doc);
            if (level != null)
                element.Name = level.Name;
        }
    }
}
