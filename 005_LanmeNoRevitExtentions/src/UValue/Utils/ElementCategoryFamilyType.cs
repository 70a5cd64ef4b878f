namespace LanmeNo.Revit.Extentions.UValue.Utils
{
    /// <summary>A category, family and type that elements of the model are placed with.</summary>
    public class ElementCategoryFamilyType
    {
        public string elementCategory;
        public string familyName;
        public string familyType;
    }
}
