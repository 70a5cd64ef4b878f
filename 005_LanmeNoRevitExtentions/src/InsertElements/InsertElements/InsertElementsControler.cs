using System;
using System.IO;
using LanmeNo.Revit.Extentions.Common.Serializations;
using LanmeNo.Utilities.SerializationUtils;

namespace LanmeNo.Revit.Extentions.InsertElements.InsertElements
{
    /// <summary>
    /// What the insert-elements controllers share: the lists the library location holds. A list
    /// that is missing or unreadable gives null, and the caller falls back to its built-in one.
    /// </summary>
    public class InsertElementsControler
    {
        public static CategoryList GetCategoryList(string libraryLocation)
        {
            return ReadLibraryList(libraryLocation, "CategoryList.xml", typeof(CategoryList)) as CategoryList;
        }

        public static RulesList GetRulesList(string libraryLocation)
        {
            return ReadLibraryList(libraryLocation, "RulesList.xml", typeof(RulesList)) as RulesList;
        }

        private static object ReadLibraryList(string libraryLocation, string fileName, Type type)
        {
            try
            {
                string path = Path.Combine(libraryLocation, fileName);
                return File.Exists(path) ? Serializer.DeserializeXml(type, path) : null;
            }
            catch (Exception)
            {
                return null;
            }
        }
    }
}
