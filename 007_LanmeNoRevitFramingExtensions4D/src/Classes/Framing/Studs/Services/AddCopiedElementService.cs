/*
 * Lets the user pick copied framing elements and registers each one with the frame that holds the
 * stud it was copied from. Each pick is checked with CopiedElementBelongsToFrame. AddCopiedElement
 * then looks up the source stud's segment by the uid stored on the copy and files the copy under
 * that segment's stud type. It also rewrites the stored uid to the copy's own. Every frame is
 * persisted afterwards, and then either updated in full or summarised in a count message,
 * depending on the short-update setting.
 */
#region

using System.Linq;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using LanmeNo.Revit.Extentions.Utilities;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.External;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update;
using LanmeNo.Revit.FramingExtensions4D.Classes.Mark;
using LanmeNo.Revit.FramingExtensions4D.Classes.Selection;
using LanmeNo.Revit.FramingExtensions4D.Classes.Selection.Filters;
using LanmeNo.Revit.FramingExtensions4D.Classes.Services.Search;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;

#endregion

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Studs.Services
{
	public class AddCopiedElementService
	{
		/// <summary>
		/// Returns Cancelled when nothing matching was picked, or as soon as a frame update reports
		/// true, and frames after that one are not processed. Otherwise it returns Succeeded.
		/// </summary>
		public static Result PromtToAddCopiedElement(UIDocument uiDoc)
		{
			var hostAndStudWithFrameList = WallStudSelectionManager.GetSelectedStudsWithFramePairs(uiDoc, new CopiedFrameElementFilter(), Ac.Mui.Localization.GetString("globalMessageSelectCopiedElement"), CopiedElementBelongsToFrame);
			if (hostAndStudWithFrameList.Any())
			{
				int addedCount = 0;
				foreach (var hostAndStudWithFrame in hostAndStudWithFrameList)
				{
					foreach (var studAndFrame in hostAndStudWithFrame.StudsInFrames)
					{
						TotalFrame frame = studAndFrame.Item2;
						if (frame != null)
						{
							bool wereAdded = false;
							foreach (var studFi in studAndFrame.Item1)
							{
								if (AddCopiedElement(frame, studFi))
								{
									addedCount++;
									wereAdded = true;
								}
							}
							// Persists even when no copy in this frame was accepted.
							frame.PersistOn(hostAndStudWithFrame.FrameHost, frame.LayerInfo.MainLayer);
							// A full update runs only when short updates are off and this frame
							// gained at least one copy. With short updates on, only the message
							// below is shown. For example, 3 picked copies of which 2 match a
							// segment report 2.
							if (!GLOBAL_SETTINGS.UseShortUpdateWerePossible && wereAdded)
							{
								var updater = FramingUpdater.GetUpdaterForFrame(hostAndStudWithFrame.FrameHost, frame);
								if (updater.UpdateFrame(frame))
								{
									return Result.Cancelled;
								}
							}
						}
					}
				}
				if (GLOBAL_SETTINGS.UseShortUpdateWerePossible)
				{
					MessageBoxUtilities.ShowMessage1(string.Format(FramingLocalizationUtils.GetString("messageCopiedElementsAddedToFrame"), addedCount), MessageBoxIcon.Information);
				}
				return Result.Succeeded;
			}
			return Result.Cancelled;
		}

		/// <summary>
		/// Returns false and changes nothing when the stored uid matches no segment in the frame.
		/// </summary>
		static bool AddCopiedElement(TotalFrame frame, FamilyInstance copiedFrameElement)
		{
			var studInfo = StudInfo.GetStudInfoFromElement(copiedFrameElement);
			StudType type;
			var st = frame.FindAnySegmentByBeamUid(studInfo.StudUid, out type);
			if (st != null)
			{
				frame.ExternalAdditionalFrameElements.CopiedFrameElements.Add(copiedFrameElement, type);
				// After registration the copy's stud info points at the copy itself instead of its
				// source, and this is written back onto the element.
				studInfo.StudUid = copiedFrameElement.UniqueId;
				studInfo.PersistOn(copiedFrameElement);
				return true;
			}
			return false;
		}

		/// <summary>
		/// Used as the selection predicate, so any exception while reading stud info or searching
		/// the frame counts as not belonging.
		/// </summary>
		public static bool CopiedElementBelongsToFrame(TotalFrame frame, Element element)
		{
			try
			{
				StudType type;
				var st = frame.FindAnySegmentByBeamUid(StudInfo.GetStudInfoFromElement(element).StudUid, out type);
				return st != null;
			}
			catch { }
			return false;
		}

	}
}
