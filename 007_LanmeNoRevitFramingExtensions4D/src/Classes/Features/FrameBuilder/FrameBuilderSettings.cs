/*
 * Supplies placement settings for frame members: the first level found in the document, or null
 * when it has none, and always the Beam structural type.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using LanmeNo.ElementUtils;
using System.Linq;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Features.FrameBuilder
{
    public partial class FrameBuilderSettings
    {
        private FamilySymbol _fs;

        public FrameBuilderSettings(FamilySymbol fs)
        {
            _fs = fs;
        }

        public FamilySymbol GetSymbol()
        {
            return _fs;
        }

        public Level GetLevel(Document doc)
        {
            return LevelUtils.GetAllLevels(doc).FirstOrDefault();
        }
        public StructuralType GetStructuralType()
        {
            return StructuralType.Beam;
        }
    }
}
