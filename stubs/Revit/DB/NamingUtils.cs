// Stands in for Revit's Autodesk.Revit.DB.NamingUtils: tells whether a name may be given to an element.
namespace Autodesk.Revit.DB
{
    public static class NamingUtils
    {
        private const string ProhibitedCharacters = "\\:{}[]|;<>?`~";

        /// <summary>A name is valid when it is not empty and holds none of the characters Revit refuses in names.</summary>
        public static bool IsValidName(string name) => !string.IsNullOrEmpty(name) && name.IndexOfAny(ProhibitedCharacters.ToCharArray()) < 0;
    }
}
