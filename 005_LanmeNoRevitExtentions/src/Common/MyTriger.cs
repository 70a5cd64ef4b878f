/*
 * Implements a Revit IUpdater and helpers that register or unregister it with UpdaterRegistry. The
 * UpdaterId is built from an add-in id and a GUID supplied by the caller. Registration is skipped
 * when an updater with the same id is already registered. The static helpers create a new instance
 * only to get that id, while the instance overload of RegisterUpdater first stores the active
 * document, the UI application and a modeless form on the instance.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Windows.Interop;
using Autodesk.Revit.DB;
using Ac.Mui;
using Autodesk.Revit.UI;

namespace LanmeNo.Revit.Extentions.Common
{
    public class MyTriger : IUpdater
    {
        public static bool m_updateActive = false;
        private AddInId addinID = null;
        private UpdaterId updaterID = null;
        public Document _document = null;
        public UIApplication _uiApp = null;
        public ICollection<ElementId> elementIds = null;
        public EventHandler callbackRefresh = null;
        public Form modifyFormModless = null;
        public MyTriger(){ }
        public MyTriger(AddInId id, Guid updaterIDGuid)
        {
            this.addinID = id;
            this.updaterID = new UpdaterId(this.addinID, updaterIDGuid);
        }
        public string GetAdditionalInformation()
        {
            return Localization.GetString("messageElemetsStateUpdaterAdditionalInformation");
        }
        public ChangePriority GetChangePriority()
        {
            return ChangePriority.FloorsRoofsStructuralWalls;
        }
        public UpdaterId GetUpdaterId()
        {
            return this.updaterID;
        }
        public string GetUpdaterName()
        {
            return Localization.GetString("globalCaptionElemetsStateUpdater");
        }
        public static void RegisterUpdater(AddInId addInId, Guid updaterIDGuid)
        {
            // This instance is the one handed to the registry, and its document, application and
            // form fields stay null.
            MyTriger upd = new MyTriger(addInId, updaterIDGuid);
            if (!UpdaterRegistry.IsUpdaterRegistered(upd.GetUpdaterId()))
            {
                // The true argument registers the updater as optional.
                UpdaterRegistry.RegisterUpdater(upd, true);
            }
        }
        /// <summary>
        /// The ref parameter is only read; the field receives the same form reference.
        /// </summary>
        public void SetModifyForm(ref Form modifyFormModless)
        {
            this.modifyFormModless = modifyFormModless;
        }
        public void RegisterUpdater(IUpdater updater)
        {
            if (!UpdaterRegistry.IsUpdaterRegistered(updater.GetUpdaterId()))
            {
                UpdaterRegistry.RegisterUpdater(updater, true);
            }
        }
        public static void UnregisterUpdater(AddInId addInId, Guid updaterIDGuid)
        {
            try
            {
                // A new instance built from the same add-in id and GUID gives the UpdaterId that
                // the registry looks up.
                MyTriger upd = new MyTriger(addInId, updaterIDGuid);
                if (UpdaterRegistry.IsUpdaterRegistered(upd.GetUpdaterId()))
                {
                    UpdaterRegistry.UnregisterUpdater(upd.GetUpdaterId());
                }
            }
            catch (Exception) { }
        }
        public void Execute(UpdaterData data)
        {
        }
        /// <summary>
        /// Does nothing when uiApp or its active add-in id is null. It reads the document from the
        /// active UI document, and any exception is rethrown to the caller.
        /// </summary>
        public void RegisterUpdater(UIApplication uiApp, Guid updaterIDGuid, Form formModless)
        {
            if (uiApp != null)
            {
                try
                {
                    this.addinID = uiApp.ActiveAddInId;
                    if (this.addinID != null)
                    {
                        this.updaterID = new UpdaterId(this.addinID, updaterIDGuid);
                        _document = uiApp.ActiveUIDocument.Document;
                        this._uiApp = uiApp;
                        this.modifyFormModless = formModless;
                        this.RegisterUpdater(this);
                    }
                }
                catch { throw; }
            }
        }
    }
}
