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
        private readonly List<Parameter> _parameters = new List<Parameter>();
        private readonly Dictionary<Guid, Entity> _entities = new Dictionary<Guid, Entity>();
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

        public virtual void ChangeTypeId(ElementId typeId) => TypeId = typeId ?? ElementId.InvalidElementId;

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

        /// <summary>Stand-in only: the box returned by get_BoundingBox (the stand-in computes none).</summary>
        public BoundingBoxXYZ BoundingBox { get; set; }

        public BoundingBoxXYZ get_BoundingBox(View view) => BoundingBox;

        /// <summary>Stand-in only: the geometry returned by get_Geometry, whatever the options (the stand-in computes none).</summary>
        public GeometryElement Geometry { get; set; }

        public GeometryElement get_Geometry(Options options) => Geometry;

        public void Dispose() { }
    }
}
