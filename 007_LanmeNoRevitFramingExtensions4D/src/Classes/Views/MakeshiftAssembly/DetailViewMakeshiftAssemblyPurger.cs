/*
 * Removes makeshift detail views in three cases: when their host key no longer resolves to an
 * element, when they belong to a given host, or when all of them are to be cleared. Every path
 * groups views by host key and deletes closed views straight away. Views open in the UI are held
 * back, then closed and deleted at the end, but only when at least one other open view would
 * remain. The progress window and final message belong to whichever method opened them, so calls
 * nested inside another progress session run silently.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LanmeNo.CollectionExtensions;
using LanmeNo.ElementUtils;
using LanmeNo.Revit.Extentions.Properties;
using LanmeNo.Revit.Extentions.Utilities;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Ac.Mui;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using MessageBoxEx = System.Windows.Forms.MessageBox;
using LanmeNo.ProgressBar;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Views.MakeshiftAssembly
{
    public class DetailViewMakeshiftAssemblyPurger
    {
        public DetailViewMakeshiftAssemblyPurger(Document doc)
        {
            _doc = doc;
        }
        private Document _doc;

        /// <summary>
        /// Holds the latest grouping; each method that rebuilds it overwrites the previous one.
        /// </summary>
        Dictionary<string, List<ViewSection>> freeDetailsViewsGroupedByHost;
        public Result PurgeViewsWithNoHost()
        {
            freeDetailsViewsGroupedByHost = DetailViewMakeshiftAssemblyUtils.GroupMakeshiftViewsByHost(this._doc);
            return PurgeViewsWithNoHost(freeDetailsViewsGroupedByHost);

        }

        public Result PurgeViewsWithNoHost(Dictionary<string, List<ViewSection>> detailViewsGroupedByHost, bool showMessage = true, bool showProgress = true)
        {
            // Records whether a caller already shows progress. If so, this method neither opens
            // nor hides the window nor reports a count, leaving that to the caller.
            bool wasShownOutSide = Progress.IsShown;
            try
            {
                if (!wasShownOutSide & showProgress)
                {
                    Progress.Show(FramingLocalizationUtils.GetString("messagePurgingDetailViews"), true);
                    Progress.ShowCancelButton();
                }

                // A cancel already requested before any work returns Cancelled without deleting
                // anything.
                if (Progress.IsShown && Progress.WasTerminatedByUser)
                {
                    return Result.Cancelled;
                }
                // Open views are captured once, before any deletion, and used to find which
                // orphaned views must be closed first.
                IList<UIView> openViews = new UIDocument(_doc).GetOpenUIViews();
                List<Element> openedFreeViewSections = new List<Element>();
                int purgedViews = 0;
                foreach (KeyValuePair<string, List<ViewSection>> item in detailViewsGroupedByHost)
                {
                    if (Progress.IsShown && Progress.WasTerminatedByUser)
                    {
                        return Result.Cancelled;
                    }
                    string itemKey = item.Key;
                    // A key that resolves to no element marks its views as orphaned. Views whose
                    // host still exists are left alone.
                    Element hostElement = CollectorUtils.GetElement(_doc, itemKey);
                    if (hostElement == null)
                    {
                        List<ViewSection> elementOfThisHost = item.Value;

                        #region detail view with open view
                        // The group's list in the passed dictionary is edited in place. Open views
                        // are moved out of it into a shared list, and the rest are counted and
                        // deleted now.
                        List<ViewSection> openInRevit = elementOfThisHost.FindAll(x => openViews.Any(openView => openView.ViewId == x.Id));
                        openedFreeViewSections.AddRange(openInRevit);
                        elementOfThisHost.RemoveAll(x => openInRevit.Any(y => y.Id == x.Id));
                        #endregion
                        #region
                        purgedViews += elementOfThisHost.Count;
                        DocumentUtils.Delete(elementOfThisHost, _doc);
                    }

                }

                // Open orphaned views are closed and deleted only if there are fewer of them than
                // open views overall, so at least one view stays open. For example, with 3 open
                // views that are all orphans, none is closed, deleted or counted.
                if (openedFreeViewSections.Any() && openedFreeViewSections.Count < openViews.Count)
                {
                    openViews.Where(openView => openedFreeViewSections.Any(x => x.Id == openView.ViewId)).ForEachExt(x =>
                    {
                        x.Close();
                    });

                    DocumentUtils.Delete(openedFreeViewSections, _doc);
                    purgedViews += openedFreeViewSections.Count;
                }
                #endregion

                // The count shown covers closed views deleted in the loop plus open views deleted
                // above.
                if (!wasShownOutSide & showMessage)
                {
                    if (Progress.IsShown)
                    {
                        Progress.Hide();
                    }
                    string str = string.Format(Localization.GetString("globalMessageXViewsPurged"), purgedViews);
                    MessageBoxUtilities.ShowMessage1(str, System.Windows.Forms.MessageBoxIcon.Asterisk);
                }

            }
            catch (Exception ex)
            {
                if (!wasShownOutSide & showMessage)
                {
                    MessageBoxUtilities.ShowMessage1(ex.Message, System.Windows.Forms.MessageBoxIcon.Error);
                }
                return Result.Failed;
            }
            finally
            {
                // Hides the progress only if this call showed it, including on the cancel returns.
                if (!wasShownOutSide && Progress.IsShown)
                {
                    Progress.Hide();
                }
            }
            return Result.Succeeded;

        }



        /// <summary>
        /// Uses the same closed-first, open-last deletion as the purge, but for one host's views.
        /// They are found without a grouping map and without checking whether the host still
        /// exists. No progress or message is shown.
        /// </summary>
        public static void PurgeFreeViewsOfHost(Element host)
        {
            try
            {
                IList<UIView> openViews = new UIDocument(host.Document).GetOpenUIViews();
                List<Element> openedFreeViewSections = new List<Element>();
                #region detail view with open view

                List<View> hostViews = DetailViewMakeshiftAssemblyUtils.GetHostViews(host);
                List<View> openInRevit = hostViews.FindAll(x => openViews.Any(openView => openView.ViewId == x.Id));
                openedFreeViewSections.AddRange(openInRevit);
                hostViews.RemoveAll(x => openInRevit.Any(y => y.Id == x.Id));
                #endregion

                DocumentUtils.Delete(hostViews, host.Document);


                if (openedFreeViewSections.Any() && openedFreeViewSections.Count < openViews.Count)
                {
                    openViews.Where(openView => openedFreeViewSections.Any(x => x.Id == openView.ViewId)).ForEachExt(x =>
                    {
                        x.Close();
                    });

                    DocumentUtils.Delete(openedFreeViewSections, host.Document);
                }

            }
            catch
            {

            }
        }


        public void PurgeFreeViewsOfHostAndOtherViewsWithoutHost(Element host)
        {
            try
            {
                // The grouping is rebuilt here so that the host's views and the later orphan purge
                // both work from the current document.
                freeDetailsViewsGroupedByHost = DetailViewMakeshiftAssemblyUtils.GroupMakeshiftViewsByHost(
                    this._doc);

                IList<UIView> openViews = new UIDocument(host.Document).GetOpenUIViews();
                List<Element> openedFreeViewSections = new List<Element>();
                #region detail view with open view

                List<View> hostViews = DetailViewMakeshiftAssemblyUtils.GetHostViews(freeDetailsViewsGroupedByHost, host);
                List<View> openInRevit = hostViews.FindAll(x => openViews.Any(openView => openView.ViewId == x.Id));
                openedFreeViewSections.AddRange(openInRevit);
                hostViews.RemoveAll(x => openInRevit.Any(y => y.Id == x.Id));
                #endregion

                DocumentUtils.Delete(hostViews, host.Document);


                if (openedFreeViewSections.Any() && openedFreeViewSections.Count < openViews.Count)
                {
                    openViews.Where(openView => openedFreeViewSections.Any(x => x.Id == openView.ViewId)).ForEachExt(x =>
                    {
                        x.Close();
                    });

                    DocumentUtils.Delete(openedFreeViewSections, host.Document);
                }

                // The orphan purge reuses the same map with message and progress turned off, so it
                // stays silent inside this call.
                this.PurgeViewsWithNoHost(freeDetailsViewsGroupedByHost, false, false);
            }
            catch
            {

            }
        }


        /// <summary>
        /// Deletes every grouped makeshift view whether or not its host exists, following the same
        /// open-view rules as the purge. The grouping is rebuilt first.
        /// </summary>
        public Result DeleteAllDetailViews()
        {
            bool wasShownOutSide = Progress.IsShown;
            try
            {
                freeDetailsViewsGroupedByHost = DetailViewMakeshiftAssemblyUtils.GroupMakeshiftViewsByHost(this._doc);

                if (!wasShownOutSide)
                {
                    Progress.Show(FramingLocalizationUtils.GetString("messageDeletingDetailViews"), true);
                    Progress.ShowCancelButton();
                }
                if (Progress.IsShown && Progress.WasTerminatedByUser)
                {
                    return Result.Cancelled;
                }

                IList<UIView> openViews = new UIDocument(_doc).GetOpenUIViews();
                List<Element> openedFreeViewSections = new List<Element>();
                int purgedViews = 0;
                foreach (KeyValuePair<string, List<ViewSection>> item in freeDetailsViewsGroupedByHost)
                {
                    if (Progress.IsShown && Progress.WasTerminatedByUser)
                    {
                        return Result.Cancelled;
                    }
                    List<ViewSection> elementOfThisHost = item.Value;

                    #region detail view with open view
                    List<ViewSection> openInRevit = elementOfThisHost.FindAll(x => openViews.Any(openView => openView.ViewId == x.Id));
                    openedFreeViewSections.AddRange(openInRevit);
                    elementOfThisHost.RemoveAll(x => openInRevit.Any(y => y.Id == x.Id));
                    #endregion
                    #region
                    purgedViews += elementOfThisHost.Count;
                    DocumentUtils.Delete(elementOfThisHost, _doc);

                }

                if (openedFreeViewSections.Any() && openedFreeViewSections.Count < openViews.Count)
                {
                    openViews.Where(openView => openedFreeViewSections.Any(x => x.Id == openView.ViewId)).ForEachExt(x =>
                    {
                        x.Close();
                    });

                    DocumentUtils.Delete(openedFreeViewSections, _doc);
                    purgedViews += openedFreeViewSections.Count;
                }
                #endregion

                // The deleted count is reported, and the progress window hidden, only when this
                // call opened the progress itself.
                if (!wasShownOutSide)
                {
                    if (Progress.IsShown)
                    {
                        Progress.Hide();
                    }
                    string str = string.Format(Localization.GetString("globalMessageXViewsDeleted"), purgedViews);
                    MessageBoxUtilities.ShowMessage1(str, System.Windows.Forms.MessageBoxIcon.Asterisk);
                }

            }
            catch (Exception ex)
            {
                if (!wasShownOutSide)
                {
                    MessageBoxUtilities.ShowMessage1(ex.Message, System.Windows.Forms.MessageBoxIcon.Error);
                }
                return Result.Failed;
            }
            finally
            {
                if (!wasShownOutSide && Progress.IsShown)
                {
                    Progress.Hide();
                }
            }
            return Result.Succeeded;
        }


    }
}
