// Stands in for Revit's Autodesk.Revit.DB.FamilyInstance: a placed family symbol, with its host,
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.DB.Architecture;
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

        public bool CanFlipWorkPlane { get; set; }

        public bool IsWorkPlaneFlipped { get; set; }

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

        /// <summary>Stand-in only: whether the member may join at its start and end (StructuralFramingUtils).</summary>
        internal bool[] JoinAllowedAtEnd { get; } = { true, true };

        /// <summary>Stand-in only: the rooms and space the instance stands in or opens between, as set.</summary>
        public Room Room { get; set; }

        public Room FromRoom { get; set; }

        public Room ToRoom { get; set; }

        public Space Space { get; set; }

        public Room get_Room(Phase phase) => Room;

        public Room get_FromRoom(Phase phase) => FromRoom;

        public Room get_ToRoom(Phase phase) => ToRoom;

        /// <summary>Swaps the rooms the instance opens from and to.</summary>
        public void FlipFromToRoom()
        {
            (FromRoom, ToRoom) = (ToRoom, FromRoom);
        }

        /// <summary>Stand-in only: the points where the instance's room or space is looked for, as set.</summary>
        public XYZ SpatialElementCalculationPoint { get; set; }

        public IList<XYZ> SpatialElementFromToCalculationPoints { get; set; }

        public bool HasSpatialElementCalculationPoint => SpatialElementCalculationPoint != null;

        public bool HasSpatialElementFromToCalculationPoints => SpatialElementFromToCalculationPoints != null && SpatialElementFromToCalculationPoints.Count == 2;

        public XYZ GetSpatialElementCalculationPoint() => SpatialElementCalculationPoint;

        public IList<XYZ> GetSpatialElementFromToCalculationPoints() => SpatialElementFromToCalculationPoints?.ToList();

        public ElementId StructuralMaterialId { get; set; } = ElementId.InvalidElementId;

        /// <summary>Stand-in only: the members that cope this one.</summary>
        public ICollection<ElementId> CopingIds { get; set; } = new List<ElementId>();

        public ICollection<ElementId> GetCopingIds() => CopingIds.ToList();

        /// <summary>Copes this instance by the other one (kept in CopingIds); false when it is already coped by it.</summary>
        public bool AddCoping(FamilyInstance cutter)
        {
            if (cutter == null || CopingIds.Contains(cutter.Id))
                return false;
            CopingIds.Add(cutter.Id);
            return true;
        }

        /// <summary>Removes the cope by the other instance; false when there is none.</summary>
        public bool RemoveCoping(FamilyInstance cutter) => cutter != null && CopingIds.Remove(cutter.Id);

        /// <summary>The end extension settings of a framing member (none for other instances).</summary>
        public ExtensionUtility ExtensionUtility => StructuralType == StructuralType.Beam || StructuralType == StructuralType.Brace ? _extension ??= new ExtensionUtility() : null;

        private ExtensionUtility _extension;

    

        /// <summary>Stand-in only: the family's geometry before joins and cuts; the element's geometry when not set.</summary>
        public GeometryElement OriginalGeometry { get; set; }

        public GeometryElement GetOriginalGeometry(Options options) => OriginalGeometry ?? get_Geometry(options);

        /// <summary>Stand-in only: the instance's named references and the kind of each.</summary>
        public List<(string Name, FamilyInstanceReferenceType Type, Reference Reference)> NamedReferences { get; } = new List<(string Name, FamilyInstanceReferenceType Type, Reference Reference)>();

        public IList<Reference> GetReferences(FamilyInstanceReferenceType referenceType) =>
            NamedReferences.Where(r => r.Type == referenceType).Select(r => r.Reference).ToList();

        public Reference GetReferenceByName(string name) => NamedReferences.FirstOrDefault(r => r.Name == name).Reference;

        /// <summary>The kind of a reference of the instance; NotAReference for one it does not name.</summary>
        public FamilyInstanceReferenceType GetReferenceType(Reference reference) =>
            NamedReferences.Where(r => r.Reference == reference).Select(r => (FamilyInstanceReferenceType?)r.Type).FirstOrDefault() ?? FamilyInstanceReferenceType.NotAReference;

        /// <summary>The name of a reference of the instance; null for one it does not name.</summary>
        public string GetReferenceName(Reference reference) => NamedReferences.FirstOrDefault(r => r.Reference == reference).Name;

        /// <summary>Stand-in: the orientations before any flip are the current ones with the flips undone.</summary>
        public XYZ GetOriginalFacingOrientation() => FacingFlipped ? FacingOrientation?.Negate() : FacingOrientation;

        public XYZ GetOriginalHandOrientation() => HandFlipped ? HandOrientation?.Negate() : HandOrientation;
    }
}
