// Stands in for Revit's Autodesk.Revit.DB.Document: holds its elements (added with AddElement), tracks
// whether a transaction is open (IsModifiable; changes are not refused outside one), and hands out its
// categories and settings.
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB.ExtensibleStorage;

namespace Autodesk.Revit.DB
{
    public class Document : IDisposable
    {
        private readonly Dictionary<long, Element> _elements = new Dictionary<long, Element>();
        private readonly List<Element> _order = new List<Element>();
        private long _nextId = 100000;
        private int _openTransactions;

        public Document() : this(string.Empty) { }

        public Document(string title) { Title = title; }

        public string Title { get; set; }

        public string PathName { get; set; } = string.Empty;

        public bool IsFamilyDocument { get; set; }

        public bool IsWorkshared { get; set; }

        /// <summary>Whether the model is kept in the cloud (set by whoever opens it so).</summary>
        public bool IsModelInCloud { get; set; }

        /// <summary>The model's path; the stand-in keeps cloud models under their path name.</summary>
        public ModelPath GetCloudModelPath() => new ModelPath(PathName);

        /// <summary>Whether the document is open as a link in another one (set by whoever loads it so).</summary>
        public bool IsLinked { get; set; }

        public bool IsModifiable => _openTransactions > 0;

        public bool IsValidObject => true;

        private Autodesk.Revit.Creation.Document _create;

        public Autodesk.Revit.Creation.Document Create => _create ??= new Autodesk.Revit.Creation.Document(this);

        private Autodesk.Revit.Creation.FamilyItemFactory _familyCreate;

        /// <summary>The element factory of a family document; null in a project.</summary>
        public Autodesk.Revit.Creation.FamilyItemFactory FamilyCreate => IsFamilyDocument ? _familyCreate ??= new Autodesk.Revit.Creation.FamilyItemFactory(this) : null;

        private Settings _settings;

        public Settings Settings => _settings ??= new Settings(this);

        /// <summary>The failures posted to the document and not yet handled.</summary>
        public List<FailureMessageAccessor> PostedFailures { get; } = new List<FailureMessageAccessor>();

        /// <summary>Posts the failure; the stand-in keeps it (with its registered severity) for whoever ends the transaction.</summary>
        public FailureMessageKey PostFailure(FailureMessage message)
        {
            PostedFailures.Add(new FailureMessageAccessor(message.FailureDefinitionId, FailureDefinition.GetSeverity(message.FailureDefinitionId)));
            return new FailureMessageKey(PostedFailures.Count);
        }

        /// <summary>Stand-in only: puts the element into the document, giving it an id and a unique id.</summary>
        public T AddElement<T>(T element) where T : Element
        {
            if (element.Document != null) throw new Autodesk.Revit.Exceptions.InvalidOperationException("The element already belongs to a document.");
            element.Document = this;
            element.Id = new ElementId(_nextId++);
            element.UniqueId = Guid.NewGuid().ToString() + "-" + element.Id.Value.ToString("x8");
            _elements[element.Id.Value] = element;
            _order.Add(element);
            return element;
        }

        /// <summary>Stand-in only: every element of the document in the order they were added.</summary>
        public IEnumerable<Element> Elements => _order;

        internal bool Contains(Element element) => element.Id != null && _elements.TryGetValue(element.Id.Value, out Element e) && ReferenceEquals(e, element);

        /// <summary>Plain answer: an empty family document named after the family; the stand-in keeps no family content.</summary>
        public Document EditFamily(Family loadedFamily) => new Document(loadedFamily?.Name ?? string.Empty) { IsFamilyDocument = true };

        public Element GetElement(ElementId id) => id != null && _elements.TryGetValue(id.Value, out Element e) ? e : null;

        public Element GetElement(string uniqueId) => _order.FirstOrDefault(e => e.UniqueId == uniqueId);

        public Element GetElement(Reference reference) => reference == null ? null : GetElement(reference.ElementId);

        public ICollection<ElementId> Delete(ElementId elementId)
        {
            Element element = GetElement(elementId);
            if (element == null) throw new Autodesk.Revit.Exceptions.ArgumentException("The element is not in the document.");
            _elements.Remove(elementId.Value);
            _order.Remove(element);
            return new List<ElementId> { elementId };
        }

        public ICollection<ElementId> Delete(ICollection<ElementId> elementIds) =>
            elementIds.Where(id => GetElement(id) != null).ToList().SelectMany(Delete).ToList();

        /// <summary>Nothing to recompute in the stand-in.</summary>
        public void Regenerate() { }

        public Autodesk.Revit.ApplicationServices.Application Application { get; set; } = new Autodesk.Revit.ApplicationServices.Application();

        public View ActiveView { get; set; }

        public DisplayUnit DisplayUnitSystem { get; set; } = DisplayUnit.METRIC;

        public ProjectInfo ProjectInformation => _order.OfType<ProjectInfo>().FirstOrDefault();

        public PhaseArray Phases => new PhaseArray(_order.OfType<Phase>().ToList());

        private BindingMap _parameterBindings;

        public BindingMap ParameterBindings => _parameterBindings ??= new BindingMap();

        private FamilyManager _familyManager;

        /// <summary>The family manager of a family document; null in a project.</summary>
        public FamilyManager FamilyManager => IsFamilyDocument ? _familyManager ??= new FamilyManager() : null;

        /// <summary>Stand-in only: the family a family document edits (OwnerFamily).</summary>
        public Family OwnerFamily { get; set; }

        public Autodesk.Revit.DB.Architecture.Room GetRoomAtPoint(XYZ point) =>
            _order.OfType<Autodesk.Revit.DB.Architecture.Room>().FirstOrDefault(r => r.IsPointInRoom(point));

        public Autodesk.Revit.DB.Architecture.Room GetRoomAtPoint(XYZ point, Phase phase) =>
            _order.OfType<Autodesk.Revit.DB.Architecture.Room>().FirstOrDefault(r => (phase == null || r.CreatedPhaseId == ElementId.InvalidElementId || r.CreatedPhaseId == phase.Id) && r.IsPointInRoom(point));

        public Autodesk.Revit.DB.Mechanical.Space GetSpaceAtPoint(XYZ point) =>
            _order.OfType<Autodesk.Revit.DB.Mechanical.Space>().FirstOrDefault(s => s.IsPointInSpace(point));

        public Autodesk.Revit.DB.Mechanical.Space GetSpaceAtPoint(XYZ point, Phase phase) =>
            _order.OfType<Autodesk.Revit.DB.Mechanical.Space>().FirstOrDefault(s => (phase == null || s.CreatedPhaseId == ElementId.InvalidElementId || s.CreatedPhaseId == phase.Id) && s.IsPointInSpace(point));

        public void EraseSchemaAndAllEntities(Schema schema)
        {
            foreach (Element element in _order) element.EraseEntities(schema.GUID);
            Schema.Erase(schema);
        }

        internal void OpenTransaction() => _openTransactions++;

        internal void CloseTransaction() => _openTransactions = Math.Max(0, _openTransactions - 1);

        /// <summary>Stand-in: takes the path as the document's PathName; no file is written.</summary>
        public void SaveAs(string filepath) => PathName = filepath;

        public Family LoadFamily(Document targetDocument) => LoadFamily(targetDocument, null);

        public bool Close() => Close(false);

        public bool Close(bool saveModified) => true;

        public void Dispose() { }

        private readonly Dictionary<ElementTypeGroup, ElementId> _defaultTypes = new Dictionary<ElementTypeGroup, ElementId>();

        public ElementId GetDefaultElementTypeId(ElementTypeGroup defaultTypeId) =>
            _defaultTypes.TryGetValue(defaultTypeId, out ElementId id) ? id : ElementId.InvalidElementId;

        public void SetDefaultElementTypeId(ElementTypeGroup defaultTypeId, ElementId typeId) => _defaultTypes[defaultTypeId] = typeId;

        private ProjectLocation _projectLocation;

        public ProjectLocation ActiveProjectLocation
        {
            get => _projectLocation ??= new ProjectLocation();
            set => _projectLocation = value;
        }

        /// <summary>Nothing to join in the stand-in.</summary>
        public void AutoJoinElements() { }

        /// <summary>The stand-in renders nothing: no image file is written.</summary>
        public void ExportImage(ImageExportOptions options) { }

        private DocumentPreviewSettings _previewSettings;

        public DocumentPreviewSettings GetDocumentPreviewSettings() => _previewSettings ??= new DocumentPreviewSettings(this);

        /// <summary>Stand-in only: the central model's path of a workshared document.</summary>
        public string CentralModelPath { get; set; } = string.Empty;

        public ModelPath GetWorksharingCentralModelPath() => IsWorkshared ? new ModelPath(CentralModelPath) : null;

        /// <summary>Stand-in only: the families LoadFamily and LoadFamilySymbol can load, by path.</summary>
        public Dictionary<string, Family> LoadableFamilies { get; } = new Dictionary<string, Family>();

        /// <summary>Loads the family at the path (from LoadableFamilies) with its symbols, unless the document has it already.</summary>
        public bool LoadFamily(string filename, IFamilyLoadOptions familyLoadOptions, out Family family)
        {
            family = null;
            if (!LoadableFamilies.TryGetValue(filename ?? string.Empty, out Family source)) return false;
            family = _order.OfType<Family>().FirstOrDefault(f => f.Name == source.Name);
            if (family != null) return false;
            family = AddElement(new Family { Name = source.Name, FamilyCategory = source.FamilyCategory, Category = source.Category });
            foreach (FamilySymbol symbol in source.Document?.Elements.OfType<FamilySymbol>().Where(s => s.Family == source).ToList() ?? new List<FamilySymbol>())
                AddElement(new FamilySymbol { Name = symbol.Name, Family = family, Category = symbol.Category });
            return true;
        }

        public bool LoadFamily(string filename, out Family family) => LoadFamily(filename, null, out family);

        /// <summary>Loads this family document's family into the target document: the family of that name there, else a new one.</summary>
        public Family LoadFamily(Document targetDocument, IFamilyLoadOptions familyLoadOptions)
        {
            string name = OwnerFamily?.Name ?? Title;
            return targetDocument._order.OfType<Family>().FirstOrDefault(f => f.Name == name)
                ?? targetDocument.AddElement(new Family { Name = name, FamilyCategory = OwnerFamily?.FamilyCategory });
        }

        public bool LoadFamilySymbol(string filename, string name, IFamilyLoadOptions familyLoadOptions, out FamilySymbol symbol)
        {
            symbol = null;
            LoadFamily(filename, familyLoadOptions, out Family family);
            if (family == null && LoadableFamilies.TryGetValue(filename ?? string.Empty, out Family source))
                family = _order.OfType<Family>().FirstOrDefault(f => f.Name == source.Name);
            symbol = _order.OfType<FamilySymbol>().FirstOrDefault(s => s.Family == family && s.Name == name);
            return symbol != null;
        }

        public bool LoadFamilySymbol(string filename, string name, out FamilySymbol symbol) => LoadFamilySymbol(filename, name, null, out symbol);

        private Units _units;

        public Units GetUnits() => _units ??= new Units();

        public void SetUnits(Units units) => _units = units;
    }
}
