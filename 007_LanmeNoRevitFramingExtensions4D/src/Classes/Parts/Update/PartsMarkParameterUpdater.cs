/*
 * Sets part mark parameters and recalculates part dimensions for framing hosts, returning a Revit
 * command result. Hosts come from the selection manager, or from the whole project when that
 * yields none. Each host is handed to a new sheathing manager built over two configuration
 * repositories fetched once. A user cancel, checked before each host, returns Cancelled, and any
 * exception ends the run as Failed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using LanmeNo.Revit.FramingExtensions4D.Classes.Selection;
using LanmeNo.ProgressBar;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.Exceptions;
using LanmeNo.Revit.FramingExtensions4D.Forms.PartConfiguration.VM.PartConfiguration;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using LanmeNo.Revit.FramingExtensions4D.Classes.Parts.Sheathing;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Parts.Update
{
    /// <summary>
    /// Object responsible for Parts: Update
    /// </summary>
    public static class PartsMarkParameterUpdater
    {
        /// <summary>
        /// Update All Parts 
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="title"></param>
        /// <param name="uiDoc"></param>
        /// <returns></returns>
        public static Autodesk.Revit.UI.Result Update(Document doc, string title, UIDocument uiDoc)
        {
            try
            {
                #region Selection
                // Only the FrameHost of each returned entry is kept; the other values returned
                // with it are dropped.
                List<FramingHost> frameHosts = FramedHostObjectSelectionManager.GetHostsAndFramesFromStudOrHost(doc, uiDoc, "", true, false, false, true, true, true).Select(x => x.FrameHost).ToList();

                Progress.Show(title, false, false);
                // When nothing is found, the scope widens to all frame hosts in the project, and a
                // cancel button is shown for this slower collection.
                if (frameHosts.Count == 0)
                {
                    Progress.SetStatus(FramingLocalizationUtils.GetString("globalCaptionCollectingFrameHosts", ""));
                    Progress.ShowCancelButton();
                    frameHosts = AllProjectFrames.GetAllFrameHostsInProjectEvenNotFramed(doc);
                }

                // Catches a cancel pressed during the project-wide collection, before any host is
                // processed.
                if (Progress.IsShown && Progress.WasTerminatedByUser)
                    return Result.Cancelled;

                #endregion

                Progress.ProgressInit(frameHosts.Count);
                int i = 1;

                var sheathingConfigVmRepo = PartOrSheathingConfigurationVmRepository<Forms.PartConfiguration.VM.SheathingConfigurationVM>.GetRepository();
                var partOrSheathingConfigVmRepo = PartOrSheathingConfigurationVmRepository<Forms.PartConfiguration.VM.PartConfigurationVM>.GetRepository();
                
                foreach (FramingHost host in frameHosts)
                {
                    if (Progress.IsShown && Progress.WasTerminatedByUser)
                        return Result.Cancelled;

                    // The counter starts at 1 and is post-incremented, so with 3 hosts the status
                    // reads 1, 2, then 3 of 3.
                    Progress.SetStatus(string.Format(FramingLocalizationUtils.GetString("globalCaptionUpdatingPartParameterToFrameHostsOneOf", ""), i++, frameHosts.Count));
                    
                    Progress.ProgressNext();

                    // A new manager is built for each host, but both repositories are shared
                    // across the loop.
                    var sheathingManager = new SheathingManager(doc, sheathingConfigVmRepo, partOrSheathingConfigVmRepo);
                    sheathingManager.SetPartMarkParametersAndRecalculateDimensions(host);
                }
            }
            catch
            {
                // Any exception, from selection or from any host, is swallowed and reported only
                // as Failed.
                return Autodesk.Revit.UI.Result.Failed;
            }

            return Autodesk.Revit.UI.Result.Succeeded;
        }
    }
}
