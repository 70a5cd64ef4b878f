namespace LanmeNo.Revit.Extentions.Forms
{
    /// <summary>
    /// How new family types are named: Name + Separator + Suffix (the suffix counts up when a name is taken).
    /// Saved as XML in the naming settings of a category.
    /// </summary>
    public class NewTypeNaming
    {
        public string Name;
        public string Separator;
        public string Suffix;

        public NewTypeNaming()
        {
        }

        public NewTypeNaming(string name, string separator, string suffix)
        {
            Name = name;
            Separator = separator;
            Suffix = suffix;
        }
    }
}
