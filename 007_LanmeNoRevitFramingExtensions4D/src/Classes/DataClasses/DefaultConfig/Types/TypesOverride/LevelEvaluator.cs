/*
 * Gives the level of the document a stored level (PersistableElement) stands for; null for the
 * special entries (unlimited start or end) and for a level not found.
 */
using Autodesk.Revit.DB;
using LanmeNo.Common.Persistance;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Types.TypesOverride.Model;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Types.TypesOverride
{
    public class LevelEvaluator
    {
        private readonly Document _doc;

        public LevelEvaluator(Document doc)
        {
            _doc = doc;
        }

        public Level Provide(PersistableElement element) => element.FindLevel(_doc);
    }
}
