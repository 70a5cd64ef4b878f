// Stands in for Revit's Autodesk.Revit.DB.Element: holds the parameters, location, type and
// extensible-storage entities that were set on it; it belongs to the document it was added to.
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB.ExtensibleStorage;

namespace Autodesk.Revit.DB
{
    public class Element : IDisposable
    {
        private List<Parameter> _parameters = new List<Parameter>();
        private Dictionary<Guid, Entity> _entities = new Dictionary<Guid, Entity>();
        private string _name = string.Empty;

        public Document Document { get; internal set; }

        public ElementId Id { get; internal set; } = ElementId.InvalidElementId;

        public string UniqueId { get; internal set; } = string.Empty;

        public virtual string Name { get => _name; set => _name = value ?? string.Empty; }

        public virtual Category Category { get; set; }

        public virtual Location Location { get; set; }

        public ElementId LevelId { get; set; } = ElementId.InvalidElementId;

        public ElementId GroupId { get; set; } = ElementId.InvalidElementId;

        public ElementId AssemblyInstanceId { get; set; } = ElementId.InvalidElementId;

        public ElementId OwnerViewId { get; set; } = ElementId.InvalidElementId;

        public ElementId CreatedPhaseId { get; set; } = ElementId.InvalidElementId;

        public ElementId DemolishedPhaseId { get; set; } = ElementId.InvalidElementId;

        /// <summary>Whether the element is phased: here, whether it was given a created phase.</summary>
        public bool HasPhases() => CreatedPhaseId != ElementId.InvalidElementId;

        public bool ViewSpecific => OwnerViewId != ElementId.InvalidElementId;

        public bool Pinned { get; set; }

        public bool IsValidObject => Document == null || Document.Contains(this);

        internal ElementId TypeId { get; set; } = ElementId.InvalidElementId;

        public ParameterSet Parameters => new ParameterSet(_parameters);

        /// <summary>Stand-in only: gives the element a parameter (how a test or host builds an element).</summary>
        public Parameter AddParameter(Parameter parameter)
        {
            parameter.Element = this;
            _parameters.Add(parameter);
            return parameter;
        }

        public IList<Parameter> GetOrderedParameters() => _parameters.ToList();

        public IList<Parameter> GetParameters(string name) => _parameters.Where(p => p.Definition?.Name == name).ToList();

        public Parameter LookupParameter(string name) => _parameters.FirstOrDefault(p => p.Definition?.Name == name);

        public Parameter get_Parameter(BuiltInParameter parameterId) =>
            parameterId == BuiltInParameter.INVALID ? null
                : _parameters.FirstOrDefault(p => (p.Definition as InternalDefinition)?.BuiltInParameter == parameterId);

        public Parameter get_Parameter(Guid guid) => _parameters.FirstOrDefault(p => p.IsShared && p.GUID == guid);

        public Parameter get_Parameter(Definition definition) =>
            _parameters.FirstOrDefault(p => ReferenceEquals(p.Definition, definition))
            ?? _parameters.FirstOrDefault(p => definition != null && p.Definition?.Name == definition.Name);


        public virtual ElementId GetTypeId() => TypeId;

        /// <summary>Stand-in only: there is no geometry kernel to tell which elements cut or joined a face, so the element itself is given as its generator.</summary>
        public ICollection<ElementId> GetGeneratingElementIds(GeometryObject geometryObject) => new List<ElementId> { Id };

        public virtual ElementId ChangeTypeId(ElementId typeId)
        {
            TypeId = typeId ?? ElementId.InvalidElementId;
            return Id;
        }

        public Entity GetEntity(Schema schema)
        {
            if (schema == null) throw new Autodesk.Revit.Exceptions.ArgumentNullException(nameof(schema));
            return _entities.TryGetValue(schema.GUID, out Entity entity) ? entity.Copy() : new Entity();
        }

        public void SetEntity(Entity entity)
        {
            if (entity == null || !entity.IsValid()) throw new Autodesk.Revit.Exceptions.ArgumentException("The entity is not valid.");
            _entities[entity.SchemaGUID] = entity.Copy();
        }

        public bool DeleteEntity(Schema schema) => schema != null && _entities.Remove(schema.GUID);

        public IList<Guid> GetEntitySchemaGuids() => _entities.Keys.ToList();

        internal void EraseEntities(Guid schemaGuid) => _entities.Remove(schemaGuid);

        /// <summary>Stand-in only: the box returned by get_BoundingBox (the stand-in computes none, but for a pipe or duct).</summary>
        public virtual BoundingBoxXYZ BoundingBox { get; set; }

        public BoundingBoxXYZ get_BoundingBox(View view) => BoundingBox;

        /// <summary>Stand-in only: the geometry returned by get_Geometry, whatever the options (the stand-in computes none).</summary>
        public GeometryElement Geometry { get; set; }

        public GeometryElement get_Geometry(Options options) => Geometry;

        public void Dispose() { }

        /// <summary>
        /// Stand-in only: a copy of the element moved by the vector, added to the document: the same class, name,
        /// category, type, parameter values and entities (other fields of a subclass are shared with the original).
        /// </summary>
        internal Element CopyTo(Document document, XYZ translation)
        {
            Element copy = (Element)MemberwiseClone();
            copy.Document = null;
            copy._parameters = new List<Parameter>();
            foreach (Parameter p in _parameters) copy.AddParameter(p.Copy());
            copy._entities = _entities.ToDictionary(e => e.Key, e => e.Value.Copy());
            copy.Location = Location?.Moved(translation);
            return document.AddElement(copy);
        }

        public bool CanBeHidden(View view) => !(this is View) && !(this is ElementType);

        public bool IsHidden(View view) => view != null && view.IsElementHidden(Id);

        /// <summary>The elements of the document that name this one as their host, owner, group, assembly or type, and pass the filter.</summary>
        public IList<ElementId> GetDependentElements(ElementFilter filter) =>
            Document?.Elements.Where(e => e != this
                && (e.GroupId == Id || e.AssemblyInstanceId == Id || e.OwnerViewId == Id || e.GetTypeId() == Id || (e is FamilyInstance f && f.Host == this))
                && (filter == null || filter.PassesFilter(e))).Select(e => e.Id).ToList() ?? new List<ElementId>();

        /// <summary>Stand-in only: the materials returned by GetMaterialIds.</summary>
        public ICollection<ElementId> MaterialIds { get; set; } = new List<ElementId>();

        public ICollection<ElementId> GetMaterialIds(bool returnPaintMaterials) => MaterialIds.ToList();

        /// <summary>Stand-in only: the sub-elements returned by GetSubelements.</summary>
        public IList<Subelement> Subelements { get; set; } = new List<Subelement>();

        public IList<Subelement> GetSubelements() => Subelements.ToList();

        /// <summary>The document's element types of this element's type class.</summary>
        public ICollection<ElementId> GetValidTypes()
        {
            Element type = Document?.GetElement(GetTypeId());
            return type == null ? new List<ElementId>() : Document.Elements.Where(e => e.GetType() == type.GetType() && e.Category?.Id == type.Category?.Id).Select(e => e.Id).ToList();
        }

        public bool IsValidType(ElementId typeId) => typeId != null && GetValidTypes().Contains(typeId);

        public bool CanHaveTypeAssigned() => TypeId != ElementId.InvalidElementId;

        /// <summary>The geometry object the reference names (set on the reference), if any.</summary>
        public GeometryObject GetGeometryObjectFromReference(Reference reference) => reference?.GeometryObject;

        public bool IsTransient => false;

        public static ChangeType GetChangeTypeAny() => new ChangeType("Any");

        public static ChangeType GetChangeTypeElementAddition() => new ChangeType("ElementAddition");

        public static ChangeType GetChangeTypeElementDeletion() => new ChangeType("ElementDeletion");

        public static ChangeType GetChangeTypeGeometry() => new ChangeType("Geometry");

        public static ChangeType GetChangeTypeParameter(ElementId parameterId) => new ChangeType("Parameter:" + parameterId);
    }
}
