/*
 * Copies sheathing and paneling parts from one selected framed host onto every other host found to
 * share its profile. Execute resolves exactly one source host from the selection and asks
 * FrameHostSameProfileFinder for identical hosts using the find-identical comparison options. It
 * then drops matches on the source's own parent host and runs CopyParts for each remaining target,
 * while a progress window reports the running count.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LanmeNo.Revit.FramingExtensions4D.Classes.Analysis.Frame.ProfileComparison;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using LanmeNo.Revit.FramingExtensions4D.Classes.Parts.Copy;
using LanmeNo.Revit.FramingExtensions4D.Classes.Selection;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExtensibleStorage;
using Autodesk.Revit.UI;
using LanmeNo.ProgressBar;
using Ac.Mui;
using static LanmeNo.ElementUtils.SelectionUtils;
using System.Windows.Forms;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Analysis.Frame.IdenticalHosts
{
    public static class CopySheathingPaneling
    {
        
        public static Result Execute(UIDocument uiDoc)
        {
            
            List<WallAndFrames> tempList;
            tempList = FramedHostObjectSelectionManager.GetHostsAndFramesFromStudOrHost(uiDoc.Document, uiDoc, "", false, false, false, false, false, true, null);
            // Any count other than exactly one resolved host, including an empty selection, fails
            // the command before any search or copy starts.
            if (tempList.Count != 1)
                return Result.Failed;
            FramingHost sourceFrameHost = tempList[0].FrameHost;
            if(sourceFrameHost == null)
            {
                return Result.Failed;
            }

            var identicalHosts = FrameHostSameProfileFinder.GetIdenticalHosts(uiDoc, sourceFrameHost, FrameHostComaringOptions.GetFindIdenticalOptions(), null);
            // Matches on the same parent host as the source are removed, so parts are never copied
            // back onto the source's own host.
            identicalHosts.RemoveAll(x => x.Host.ParentHost.Id == sourceFrameHost.ParentHost.Id);

            // The progress window appears only when there are targets, but Hide in the finally
            // block runs either way. With zero targets the command still returns Succeeded.
            if (identicalHosts.Count > 0)
                Progress.Show(FramingLocalizationUtils.GetString("copyUpdateSheathingPanelingInIdentical", "Copy/Update Sheathing/Paneling in Identical Walls"), true);

            var counter = 1;
            try
            {
                foreach (var host in identicalHosts)
                {
                    // counter++ gives 1-based positions: with three targets the format receives 1,
                    // 2, then 3, each time with a total of 3.
                    Progress.SetStatus(string.Format(Localization.GetString("globalMessageCopyingTo"), counter++, identicalHosts.Count));
                    new CopyParts(sourceFrameHost, host.Host).Copy();
                }
            }
            finally
            {
                Progress.Hide();
            }

            return Result.Succeeded;
        }
    }
}
