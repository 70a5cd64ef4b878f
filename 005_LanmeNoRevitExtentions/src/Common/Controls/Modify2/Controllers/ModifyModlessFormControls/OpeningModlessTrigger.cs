/*
 * Defines a second dynamic model updater with its own fixed GUID, ordered under the
 * DoorsOpeningsWindows priority. Its triggers watch two built-in category ids in _document for
 * additions, deletions and any change, but Execute has no body, so matching changes reach it and
 * nothing happens. Static methods register and unregister it by rebuilding the same UpdaterId from
 * the AddInId.
 */
using LanmeNo.Utilities.Extensions;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using System;
using System.Collections.Generic;

namespace LanmeNo.Revit.Extentions.Common.Controls.Modify2.Controllers.ModifyModlessFormControls
{
    public class OpeningModlessTrigger : IUpdater
    {
        public static bool m_updateActive;

        private AddInId addinID;

        private UpdaterId updaterID;

        public Document _document;

        public UIApplication _uiApp;

        public ICollection<ElementId> elementIds;

        public EventHandler callbackRefresh;

        public MODIFY2_TEST modifyFormModless;

        private UIDocument _uidoc;

        public OpeningModlessTrigger(AddInId id)
        {
            addinID = id;
            updaterID = new UpdaterId(addinID, new Guid("1BA88564-2703-4E60-955C-6876740764B5"));
        }

        public string GetAdditionalInformation()
        {
            return "Monitors element changes for Cut Opening tool";
        }

        public ChangePriority GetChangePriority()
        {
            return ChangePriority.DoorsOpeningsWindows;
        }

        public UpdaterId GetUpdaterId()
        {
            return updaterID;
        }

        public string GetUpdaterName()
        {
            return "Cut Opening element Updater";
        }

        /// <summary>
        /// Registers the updater without triggers; triggers come only from the instance
        /// RegisterUpdater.
        /// </summary>
        public static void RegisterUpdater(AddInId addInId)
        {
            IUpdater updater = new OpeningModlessTrigger(addInId);
            if (!UpdaterRegistry.IsUpdaterRegistered(updater.GetUpdaterId()))
            {
                UpdaterRegistry.RegisterUpdater(updater, true);
            }
        }

        public void SetModifyForm(ref MODIFY2_TEST modifyFormModless)
        {
            this.modifyFormModless = modifyFormModless;
        }

        /// <summary>
        /// Registers the updater and adds its triggers only on first registration; if it is already
        /// registered, the method returns without touching triggers. _document must be set first.
        /// The two negative values are passed as category ids through ElementIdWrapper.
        /// </summary>
        public void RegisterUpdater(IUpdater updater)
        {
            if (!UpdaterRegistry.IsUpdaterRegistered(updater.GetUpdaterId()))
            {
                UpdaterRegistry.RegisterUpdater(updater, true);
                ElementFilter filter = new ElementMulticategoryFilter(new List<ElementId>
                {
                    ElementIdWrapper.Create(-2000014L),
                    ElementIdWrapper.Create(-2000011L)
                });
                UpdaterRegistry.AddTrigger(updater.GetUpdaterId(), _document, filter, Element.GetChangeTypeElementAddition());
                UpdaterRegistry.AddTrigger(updater.GetUpdaterId(), _document, filter, Element.GetChangeTypeElementDeletion());
                UpdaterRegistry.AddTrigger(updater.GetUpdaterId(), _document, filter, Element.GetChangeTypeAny());
            }
        }

        /// <summary>
        /// Exceptions here are not caught and reach the caller.
        /// </summary>
        public static void UnregisterUpdater(AddInId addInId)
        {
            IUpdater updater = new OpeningModlessTrigger(addInId);
            if (UpdaterRegistry.IsUpdaterRegistered(updater.GetUpdaterId()))
            {
                UpdaterRegistry.UnregisterUpdater(updater.GetUpdaterId());
            }
        }

        public void Execute(UpdaterData data)
        {
        }
    }
}
