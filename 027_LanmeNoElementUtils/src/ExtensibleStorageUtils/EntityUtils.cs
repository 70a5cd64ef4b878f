using LanmeNo.LoggingUtility;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExtensibleStorage;

namespace LanmeNo.ElementUtils.ExtensibleStorageUtils
{
    public class EntityUtils
    {
        public static List<Entity> GetAllEntities(Element element)
        {
            List<Entity> result = new List<Entity>();
            if (element is not null)
            {
                IList<Schema> schemas = Schema.ListSchemas(); //All in this document
                if (schemas is not null)
                {
                    foreach (Schema s in schemas)
                    {
                        if (s is not null)
                        {
                            Entity e = element.GetEntity(s);
                            if (e != null && e.IsValid())
                            {
                                result.Add(e);
                            }
                        }
                    }
                }
            }

            return result;
        }

        public static void SetEntities(List<Element> elements, List<Entity> entities, List<string> excludeEntityGuids)
        {
            if (elements is not null && entities is not null)
            {
                foreach (Element element in elements)
                {
                    SetEntities(element, entities, excludeEntityGuids);
                }
            }
        }
        public static void SetEntities(List<FamilyInstance> elements, List<Entity> entities, List<string> excludeEntityGuids)
        {
            if (elements is not null && entities is not null)
            {
                foreach (Element element in elements)
                {
                    SetEntities(element, entities, excludeEntityGuids);
                }
            }
        }

        public static void SetEntities(Element element, List<Entity> entities, List<string> excludeEntityGuids)
        {
            if (element is not null && entities is not null)
            {
                foreach (Entity entity in entities)
                {
                    if (entity is not null && entity.IsValid())
                    {
                        try
                        {
                            if (excludeEntityGuids is not null && excludeEntityGuids.Count > 0 
                                && excludeEntityGuids.Any(x=>x.ToUpper()==entity.Schema.GUID.ToString().ToUpper()))
                            {
                                continue;
                            }
                            element.SetEntity(entity);
                        }
                        catch (Exception)
                        {
                        }
                    }
                }
            }
        }
    }
}
