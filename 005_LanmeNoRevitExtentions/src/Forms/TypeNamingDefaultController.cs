using System.Windows.Forms;
using Autodesk.Revit.DB;
using LanmeNo.Utilities.Extensions;

namespace LanmeNo.Revit.Extentions.Forms
{
    /// <summary>
    /// Asks for the naming of new types with the naming configuration dialog, showing the family's
    /// existing types when showFamilies is true.
    /// </summary>
    public class TypeNamingDefaultController : ITypeNamingController
    {
        private readonly bool _showFamilies;

        public TypeNamingDefaultController(bool showFamilies)
        {
            _showFamilies = showFamilies;
        }

        /// <summary>The naming chosen with OK; null on Cancel or without a family type.</summary>
        public NewTypeNaming ShowForm(FamilySymbol familySymbol)
        {
            if (familySymbol == null)
            {
                return null;
            }
            using (NamingConfigurationForm form = new NamingConfigurationForm())
            {
                form.noFamilies = !_showFamilies;
                form.Initialize("", familySymbol, familySymbol.Category == null ? -1 : familySymbol.Category.Id.IntOrLong());
                form.ShowDialog();
                return form.ntnReturn;
            }
        }
    }
}
