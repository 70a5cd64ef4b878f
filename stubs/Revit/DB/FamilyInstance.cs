// Stands in for Revit's Autodesk.Revit.DB.FamilyInstance: a placed family symbol, with its host,
// orientation and nested components as they were set.
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB.Structure;

namespace Autodesk.Revit.DB
{
    public class FamilyInstance : Instance
    {
        public FamilySymbol Symbol
        {
            get => Document?.GetElement(GetTypeId()) as FamilySymbol;
            set => ChangeTypeId(value?.Id);
        }

        public Element Host { get; set; }

        /// <summary>Stand-in: settable, so a test can give an instance its connectors (see MEPModel).</summary>
        public MEPModel MEPModel { get; set; }

        public Reference HostFace { get; set; }

        public FamilyInstance SuperComponent { get; set; }

        public XYZ FacingOrientation { get; set; }

        public XYZ HandOrientation { get; set; }

        public bool FacingFlipped { get; set; }

        public bool HandFlipped { get; set; }

        public bool Mirrored { get; set; }

        public bool CanFlipFacing { get; set; }

        public bool CanFlipHand { get; set; }

        public StructuralType StructuralType { get; set; } = StructuralType.NonStructural;

        public StructuralInstanceUsage StructuralUsage { get; set; } = StructuralInstanceUsage.Undefined;

        public StructuralMaterialType StructuralMaterialType => Symbol?.Family?.StructuralMaterialType ?? StructuralMaterialType.Undefined;

        public ICollection<ElementId> GetSubComponentIds() =>
            Document?.Elements.OfType<FamilyInstance>().Where(f => f.SuperComponent == this).Select(f => f.Id).ToList() ?? new List<ElementId>();

        public bool flipFacing()
        {
            FacingFlipped = !FacingFlipped;
            return true;
        }

        public bool flipHand()
        {
            HandFlipped = !HandFlipped;
            return true;
        }
    }
}
