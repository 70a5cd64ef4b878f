// Stands in for Revit's Autodesk.Revit.DB.UpdaterRegistry: the updaters registered in the session and their triggers.
// Stand-in only: nothing runs an updater here; the registry records what was registered.
using System;
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public static class UpdaterRegistry
    {
        private static readonly Dictionary<Guid, IUpdater> Updaters = new Dictionary<Guid, IUpdater>();
        private static readonly Dictionary<Guid, List<(Document Document, object Scope, ChangeType Change)>> Triggers =
            new Dictionary<Guid, List<(Document, object, ChangeType)>>();

        public static bool IsUpdaterRegistered(UpdaterId id) => Updaters.ContainsKey(id.GetGUID());

        /// <summary>
        /// isOptional is ignored here. In Revit, an optional updater raises no warning when a
        /// document it changed is opened without it.
        /// </summary>
        public static void RegisterUpdater(IUpdater updater, bool isOptional)
        {
            Guid key = updater.GetUpdaterId().GetGUID();
            if (Updaters.ContainsKey(key))
                throw new Autodesk.Revit.Exceptions.ArgumentException("The updater is already registered.");
            Updaters[key] = updater;
            Triggers[key] = new List<(Document, object, ChangeType)>();
        }

        public static void UnregisterUpdater(UpdaterId id)
        {
            if (!Updaters.Remove(id.GetGUID()))
                throw new Autodesk.Revit.Exceptions.ArgumentException("The updater is not registered.");
            Triggers.Remove(id.GetGUID());
        }

        public static void AddTrigger(UpdaterId id, ElementFilter filter, ChangeType change) => Add(id, null, filter, change);

        public static void AddTrigger(UpdaterId id, Document document, ElementFilter filter, ChangeType change) => Add(id, document, filter, change);

        public static void AddTrigger(UpdaterId id, Document document, ICollection<ElementId> elementIds, ChangeType change) => Add(id, document, elementIds, change);

        public static void RemoveDocumentTriggers(UpdaterId id, Document document)
        {
            if (Triggers.TryGetValue(id.GetGUID(), out var list))
                list.RemoveAll(t => t.Document == document);
        }

        private static void Add(UpdaterId id, Document document, object scope, ChangeType change)
        {
            if (!Triggers.TryGetValue(id.GetGUID(), out var list))
                throw new Autodesk.Revit.Exceptions.ArgumentException("The updater is not registered.");
            list.Add((document, scope, change));
        }
    }
}
