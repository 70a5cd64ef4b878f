/*
 * The wall types of a document as the connection settings offer them (by unique id).
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using LanmeNo.CollectionExtensions;
using LanmeNo.Repository.Repositories.Interfaces;
using Tallenex.Revit.Framing4D.UI.ViewModels;

namespace LanmeNo.Revit.FramingExtensions4D.Logic.Wall.Util
{
    public class WallTypesRepository : IGetRepositoryWithMaybe<HostObjAttributesInfoExtended>
    {
        private readonly Document _doc;

        private WallTypesRepository(Document doc)
        {
            _doc = doc;
        }

        public static WallTypesRepository Create(Document doc) => new WallTypesRepository(doc);

        /// <summary>The document's wall types, by name.</summary>
        public List<HostObjAttributesInfoExtended> Get() =>
            _doc == null
                ? new List<HostObjAttributesInfoExtended>()
                : new FilteredElementCollector(_doc).OfClass(typeof(WallType)).Cast<WallType>()
                    .OrderBy(x => x.Name)
                    .Select(x => new HostObjAttributesInfoExtended(x, false))
                    .ToList();

        /// <summary>The wall type of that unique id, if the document has it.</summary>
        public Maybe<HostObjAttributesInfoExtended> Get(string id) =>
            Maybe<HostObjAttributesInfoExtended>.Some(Get().FirstOrDefault(x => x.Guid == id));
    }
}
