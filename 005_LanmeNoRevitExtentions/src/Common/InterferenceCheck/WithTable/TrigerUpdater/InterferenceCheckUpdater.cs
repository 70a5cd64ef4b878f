/*
 * Revit dynamic model updater that forwards model changes to a refresh callback. The constructor
 * derives the updater id from the add-in id and a constant GUID, so every instance built for the
 * same add-in has the same id. The static Register and Unregister methods rely on this to check
 * and change registration through a throwaway instance. The instance RegisterUpdater also adds
 * triggers and needs _document and elementIds set beforehand, and Execute needs callbackRefresh
 * assigned.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using System;
using System.Collections.Generic;
using Autodesk.Revit.Attributes;

namespace LanmeNo.Revit.Extentions.Common.InterferenceCheck.WithTable.TrigerUpdater
{
    public class InterferenceCheckUpdater : IUpdater
    {
        public static bool m_updateActive = false;
        private AddInId addinID = null;
        private UpdaterId updaterID = null;
        public Document _document = null;
        /// <summary>
        /// Elements watched by the triggers that the instance RegisterUpdater adds; set this
        /// together with _document before that call.
        /// </summary>
        public ICollection<ElementId> elementIds = null;
        private UIDocument _uidoc;
        /// <summary>
        /// Invoked from Execute with the UpdaterData as sender and null event args.
        /// </summary>
        public EventHandler callbackRefresh;
        public InterferenceCheckUpdater(AddInId id)
        {
            addinID = id;
            updaterID = new UpdaterId(addinID, new Guid("11f884cd-3e8e-4d90-b077-e82120f2dcd5"));
        }

        /// <summary>
        /// <see cref="IUpdater.GetAdditionalInformation()"/>
        /// </summary>
        /// <returns></returns>
        public string GetAdditionalInformation()
        {
            return "Automatically call interference check update";
        }

        /// <summary>
        /// <see cref="IUpdater.GetChangePriority()"/>
        /// </summary>
        /// <returns></returns>
        public ChangePriority GetChangePriority()
        {
            // Revit uses this priority to order this updater among others during change
            // processing.
            return ChangePriority.MEPAccessories;
        }

        /// <summary>
        /// <see cref="IUpdater.GetUpdaterId()"/>
        /// </summary>
        /// <returns></returns>
        public UpdaterId GetUpdaterId()
        {
            return updaterID;
        }

        /// <summary>
        /// <see cref="IUpdater.GetUpdaterName()"/>
        /// </summary>
        /// <returns></returns>
        public string GetUpdaterName()
        {
            return "Interference Check Updater";
        }

        #region Register/Unregister Updater

        /// <summary>
        /// Registers the updater if it is not registered yet.
        /// </summary>
        /// <param name="addInId"></param>
        public static void RegisterUpdater(AddInId addInId)
        {
            IUpdater updater = new InterferenceCheckUpdater(addInId);
            if (false == UpdaterRegistry.IsUpdaterRegistered(updater.GetUpdaterId()))
            {
                // Registered as optional, and this overload adds no triggers.
                UpdaterRegistry.RegisterUpdater(updater, true);
            }
        }

        public void RegisterUpdater(IUpdater updater)
        {
            // When the id is already registered nothing happens, triggers included. A second call
            // therefore adds no triggers for a different document or element set.
            if (false == UpdaterRegistry.IsUpdaterRegistered(updater.GetUpdaterId()))
            {
                UpdaterRegistry.RegisterUpdater(updater, true);

                // Fires on geometry changes to the watched elements; the next trigger covers their
                // deletion or addition.
                UpdaterRegistry.AddTrigger(updater.GetUpdaterId(), _document, elementIds, Element.GetChangeTypeGeometry());

                UpdaterRegistry.AddTrigger(updater.GetUpdaterId(), _document, elementIds, ChangeType.ConcatenateChangeTypes
                (
                    Element.GetChangeTypeElementDeletion(),
                    Element.GetChangeTypeElementAddition()
                ));
            }
        }

        /// <summary>
        /// Unregisters the updater if it is registered.
        /// </summary>
        /// <param name="addInId"></param>
        public static void UnregisterUpdater(AddInId addInId)
        {
            IUpdater updater = new InterferenceCheckUpdater(addInId);
            if (UpdaterRegistry.IsUpdaterRegistered(updater.GetUpdaterId()))
            {
                UpdaterRegistry.UnregisterUpdater(updater.GetUpdaterId());
            }
        }
        #endregion //Register/Unregister Updater

        /// <summary>
        /// <see cref="IUpdater.Execute(UpdaterData)"/>
        /// </summary>
        /// <param name="data"></param>
        public void Execute(UpdaterData data)
        {
            // Any exception from the callback, including a missing callback, is caught, so Execute
            // itself does not throw.
            try
            {
                callbackRefresh(data, null);
            }
            catch { }
        }
    }
}
