// Stands in for Revit's Autodesk.Revit.DB.ExtensibleStorage.DataStorage: an element that only carries entities.
namespace Autodesk.Revit.DB.ExtensibleStorage
{
    public class DataStorage : Element
    {
        public static DataStorage Create(Document document) => document.AddElement(new DataStorage());
    }
}
