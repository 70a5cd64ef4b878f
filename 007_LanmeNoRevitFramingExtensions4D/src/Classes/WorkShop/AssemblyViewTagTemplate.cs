using System;
using System.Linq;
using Autodesk.Revit.DB;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.WorkShop
{
    /// <summary>The tag family type a workshop view's elements are tagged with, named by family and type.</summary>
    [Serializable]
    public class AssemblyViewTagTemplate
    {
        public string FamilyName { get; set; } = "";

        public string TypeName { get; set; } = "";

        public FamilySymbol GetTemplate(Document doc)
        {
            if (doc == null || string.IsNullOrWhiteSpace(TypeName))
                return null;
            return new FilteredElementCollector(doc).OfClass(typeof(FamilySymbol)).Cast<FamilySymbol>()
                .FirstOrDefault(x => x.Name == TypeName && (string.IsNullOrWhiteSpace(FamilyName) || x.FamilyName == FamilyName));
        }
    }
}
