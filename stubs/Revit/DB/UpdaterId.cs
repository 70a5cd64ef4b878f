// Stands in for Revit's Autodesk.Revit.DB.UpdaterId: an add-in's id together with the updater's own GUID.
using System;

namespace Autodesk.Revit.DB
{
    public class UpdaterId
    {
        private readonly AddInId _addInId;
        private readonly Guid _guid;

        public UpdaterId(AddInId addInId, Guid guid)
        {
            _addInId = addInId;
            _guid = guid;
        }

        public AddInId GetAddInId() => _addInId;

        public Guid GetGUID() => _guid;
    }
}
