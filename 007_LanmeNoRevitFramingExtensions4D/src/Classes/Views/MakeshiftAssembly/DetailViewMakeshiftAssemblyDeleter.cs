/*
 * Deletes every makeshift detail view of the chosen framed hosts, one host at a time, behind a
 * cancellable progress window. The static entry point collects the hosts and builds a deleter only
 * when there is at least one. The per-host lookup always uses each host's own direct frame host
 * and ignores any identity replacement.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LanmeNo.CollectionExtensions;
using LanmeNo.ElementUtils;
using LanmeNo.Revit.Extentions.Properties;
using LanmeNo.Revit.Extentions.Utilities;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using LanmeNo.Revit.FramingExtensions4D.Classes.Selection;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using MessageBoxEx = System.Windows.Forms.MessageBox;
using LanmeNo.ProgressBar;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Views.MakeshiftAssembly
{
    public class DetailViewMakeshiftAssemblyDeleter : DetailViewMakeshiftAssemblyControllerBase
    {
        public DetailViewMakeshiftAssemblyDeleter(UIDocument uiDoc) : base(uiDoc)
        {
        }

        public static Result PromptToDeleteMakeshiftAssembly(UIDocument uiDoc)
        {
            Result result = Result.Succeeded;
            try
            {
                List<WallAndFrames> frameHosts = DetailViewMakeshiftAssemblyUtils.GetFrameHosts(uiDoc);
                // With no hosts found, nothing is deleted and Succeeded is returned.
                if (frameHosts.Any())
                {
                    DetailViewMakeshiftAssemblyDeleter mgr = new DetailViewMakeshiftAssemblyDeleter(uiDoc);
                    return mgr.Delete(frameHosts);
                }
            }
            catch
            {
            }
            return result;
        }

        public Result Delete(List<WallAndFrames> frameHosts)
        {
            try
            {
                Progress.Show(FramingLocalizationUtils.GetString("messageDeletingViews"), true);
                Progress.ShowCancelButton();
                int counter = 0;
                foreach (WallAndFrames item in frameHosts)
                {
                    // Cancellation is checked before each host, so views of hosts already
                    // processed stay deleted when the user cancels.
                    if (Progress.IsShown && Progress.WasTerminatedByUser)
                    {
                        return Result.Cancelled;
                    }

                    // The counter is incremented before formatting, so the first host shows as
                    // number 1 of the total.
                    Progress.SetStatus(string.Format(
                        FramingLocalizationUtils.GetString("messageDeletingMultipleSectionViews"), ++counter,
                        frameHosts.Count));
                    Progress.SetTitle(FramingLocalizationUtils.GetString("messageDeletingViews") + ". " +
                                      string.Format(FramingLocalizationUtils.GetString("globalMessagElementMark"), ParameterUtilsAc.GetMark(item.FrameHost.DirectFrameHost)));


                    FramingHost host = item.FrameHost;
                    // Passing true bypasses ElementForPersistance, so views are found by the
                    // direct frame host itself, through the grouping cached on first access.
                    List<View> allViewsOfHost = GetAllViewsOfHost(host.DirectFrameHost, true);

                    DocumentUtils.Delete(allViewsOfHost, UiDoc.Document);
                }
            }
            catch
            {
                return Result.Failed;
            }
            finally
            {
                // Runs on every exit, including the cancel return, so the progress window is
                // always closed.
                if (Progress.IsShown)
                {
                    Progress.Hide();
                }
            }


            return Result.Succeeded;
        }
    }
}
