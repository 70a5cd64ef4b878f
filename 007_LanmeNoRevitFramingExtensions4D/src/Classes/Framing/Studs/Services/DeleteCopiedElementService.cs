/*
 * Deletes copied framing elements from frames and refreshes the frames, in two modes.
 * PromptToRestoreDeletedStuds clears every copied element of each frame it resolves.
 * PromptToRestoreSelectedDeletedStuds first collects the studs the user picked through the
 * combined filter and selects them in the UI. It then resolves hosts and frames and removes only
 * those copied elements whose ids match the collected ones. Both modes persist each changed frame
 * and run a full update unless short updates are enabled.
 */
#region

using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using LanmeNo.ElementUtils;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.External;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update;
using LanmeNo.Revit.FramingExtensions4D.Classes.Selection;
using LanmeNo.Revit.FramingExtensions4D.Classes.Selection.FrameHost;
using LanmeNo.Revit.FramingExtensions4D.Classes.Selection.Filters;
using static LanmeNo.ElementUtils.SelectionFilter;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using static LanmeNo.Revit.FramingExtensions4D.Classes.Selection.WallStudSelectionManager;

#endregion

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Studs.Services
{
	public class DeleteCopiedElementService
	{
		public static Result PromptToRestoreDeletedStuds(UIDocument uiDoc)
		{
			var hostsAndFramesFromStudOrHost = FramedHostObjectSelectionManager.GetHostsAndFramesFromStudOrHost(uiDoc.Document, uiDoc, "", false, false, false, false, false, true);
			foreach (var wallAndFrame in hostsAndFramesFromStudOrHost)
			{
				foreach (var frame in wallAndFrame.Frames)
				{
					if (frame.ExternalAdditionalFrameElements != null)
					{
						// Deletes the copied elements from the document first. Then an empty
						// repository replaces the old one, so the persisted frame no longer lists
						// ids of deleted elements.
						frame.ExternalAdditionalFrameElements.CopiedFrameElements
							.Delete(uiDoc.Document);
						frame.ExternalAdditionalFrameElements.CopiedFrameElements = new CopiedFrameElementsRepository();
						frame.PersistOn(wallAndFrame.FrameHost, frame.LayerInfo.MainLayer);

						if (!GLOBAL_SETTINGS.UseShortUpdateWerePossible)
						{
							var updater = FramingUpdater.GetUpdaterForFrame(wallAndFrame.FrameHost, frame);
							if (updater.UpdateFrame(frame))
							{
								// Returns at the first frame whose update reports true, leaving
								// later frames as they were.
								return Result.Cancelled;
							}
						}
					}
				}
			}
			return Result.Succeeded;
		}

		/// <summary>
		/// Combines the wall stud, opening, framed part and part-in-host filters into one filter.
		/// The same filter drives the prompt and re-checks the collected elements.
		/// </summary>
		public static ISelectionFilter DeleteSelectedCopiedElementsFilter()
		{
			ISelectionFilter wallStudSelFilter =
				new FrameHostStudSelectionFilter();
			ISelectionFilter openingSelFilter = new OpeningSelectionFilter(true, false);
			ISelectionFilter posSelFilter = new FramedPartSelectionFilter(false);
			ISelectionFilter partSelFilter = new PartInHostObjectFilter();

			return new LogicalOrSelectionFilter
			(
				wallStudSelFilter,
				openingSelFilter,
				posSelFilter,
				partSelFilter
			);
		}

		/// <summary>
		/// A caller may pass already collected hosts and studs, and the user is prompted only when
		/// none are given.
		/// </summary>
		public static Result PromptToRestoreSelectedDeletedStuds(UIDocument uiDoc, List<FrameHostAndStudsWithFrame> hostsAndStudsWithFrames = null)
		{
			ISelectionFilter filter = DeleteSelectedCopiedElementsFilter();
			hostsAndStudsWithFrames = hostsAndStudsWithFrames ?? GetSelectedStudsWithFramePairs(uiDoc, filter,
					FramingLocalizationUtils.GetString("messageSelectStudInAdditional"));
			// Flattens every picked stud across hosts and frames, keeping only elements that are
			// still valid and pass the filter. If none remain, the method returns Cancelled before
			// anything is changed.
			var studFisAll = hostsAndStudsWithFrames
				.SelectMany(x => x.StudsInFrames.SelectMany(y=>y.Item1))
				.Where(x=>x.IsValidObject && filter.AllowElement(x))
				.ToList();
			if (!studFisAll.Any())
			{
				return Result.Cancelled;
			}
			// The collected elements are selected in the UI before hosts and frames are resolved,
			// and that selection is cleared only on the successful path at the end.
			uiDoc.SelectElements(studFisAll);

			var hostsAndFramesFromStudOrHost = FramedHostObjectSelectionManager.GetHostsAndFramesFromStudOrHost(uiDoc.Document, uiDoc, "", false, false, false, false, false, false);
			foreach (var wallAndFrame in hostsAndFramesFromStudOrHost)
			{
				foreach (var frame in wallAndFrame.Frames)
				{
					if (frame.ExternalAdditionalFrameElements != null)
					{
						// Matches by element id. For example, if a frame holds copies A, B and C
						// and the collected studs are B and an unrelated stud X, only B is handled
						// here.
						var studFis = frame.ExternalAdditionalFrameElements.CopiedFrameElements
							.GetAllBeams(uiDoc.Document).Where(x=>studFisAll.Any(y => x.Id == y.Id)).ToList();
						// Frames without a matching copy are skipped, so they are neither
						// persisted nor updated.
						if (studFis?.Count == 0)
						{
							continue;
						}
						foreach (var studFi in studFis)
						{
							// Entries leave the repository before the elements are deleted, so the
							// frame persisted below keeps no ids of deleted elements.
							frame.ExternalAdditionalFrameElements.CopiedFrameElements.Remove(studFi);
						}

						studFis.Delete(uiDoc.Document);
						frame.PersistOn(wallAndFrame.FrameHost, frame.LayerInfo.MainLayer);

						if (!GLOBAL_SETTINGS.UseShortUpdateWerePossible)
						{
							var updater = FramingUpdater.GetUpdaterForFrame(wallAndFrame.FrameHost, frame);
							if (updater.UpdateFrame(frame))
							{
								// An early return here skips clearing the selection.
								return Result.Cancelled;
							}
						}
					}
				}
			}
			uiDoc.ClearSelection();
			return Result.Succeeded;
		}
	}
}
