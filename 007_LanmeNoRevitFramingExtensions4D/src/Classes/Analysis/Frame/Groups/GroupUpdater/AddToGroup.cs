/*
 * Rebuilds a framing group so that it takes in more framing elements. Both public entry points ask
 * the user for a framing group. Prompt gathers the framed hosts already in that group.
 * PromptToAddFramingHostsToGroup asks for host objects that belong to no group. Both pass the
 * hosts to AddsToGroup, which collects frame elements and openings and stops if none are new.
 * Otherwise it snapshots the group as a GroupState, ungroups it, and asks GroupModifier to
 * recreate it with the collected elements.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using LanmeNo.ElementUtils;
using LanmeNo.Revit.Extentions.Utilities;
using System.Windows.Forms;
using LanmeNo.Revit.FramingExtensions4D.Classes.Selection;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using LanmeNo.Revit.FramingExtensions4D.Classes.Analysis.Frame.Groups.Selection;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Analysis.Frame.Groups.GroupUpdater
{
	public class AddToGroup
	{
		readonly UIDocument _uiDoc;
		readonly string _progressTitle;

		public AddToGroup(UIDocument uiDoc, string progressTitle)
		{
			_progressTitle = progressTitle;
			_uiDoc = uiDoc;
		}

		public Result Prompt()
		{
			Group g = FrameGroupUtils.PromtToSelctGroup(_uiDoc);
			if(g!=null)
			{
				FramedHostObjectSelectionFilter hostFilter = new FramedHostObjectSelectionFilter(false);
				// Group members that the framed-host filter accepts are cast to HostObject and
				// wrapped by WallAndFrames.Get. Their host walls are not re-added, because
				// includeHost keeps its default of false.
				List<WallAndFrames> walleAndFrames = GroupUtils.GetAllGroupElements(g).Where(x=>hostFilter.AllowElement(x)).Cast<HostObject>().ToList().Select(x=>WallAndFrames.Get(x)).ToList();
				if(walleAndFrames.Any())
				{
					AddsToGroup(g, walleAndFrames);
				}
			}
			return Result.Succeeded;
		}

		public Result PromptToAddFramingHostsToGroup()
		{
			Group g = FrameGroupUtils.PromtToSelctGroup(_uiDoc);
			if (g != null)
			{
				// The HostObjectNotInGroup filter limits picking to host objects with no group.
				List<WallAndFrames> selected = FramedHostObjectSelectionManager.GetSelectedOrPromtWithMultiSelect(_uiDoc, FramingLocalizationUtils.GetString("globalMessageMultiSelectElementsForGroup"), new HostObjectNotInGroup()).Select(x=>WallAndFrames.Get(x)).ToList();

				if (selected.Any())
				{
					AddsToGroup(g, selected, true);
				}
			}
			return Result.Succeeded;
		}

		void AddsToGroup(Group group, List<WallAndFrames> selected, bool includeHost = false)
		{
			try
			{
				List<Element> toAdd =selected.SelectMany(x => FrameGroupUtils.GetElementsFromFrame(x, _uiDoc.Document)).ToList().Cast<Element>().ToList();
				if (includeHost == true)
				{
					// Only this path adds the parent hosts themselves, because they are not yet
					// members of the group.
					toAdd.AddRange(selected.Select(x => x.FrameHost.ParentHost));
				}
				// A failure while collecting openings is swallowed, so the elements are still
				// added, just without openings.
				try
				{
					toAdd.AddRange(selected.SelectMany(x => LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening.FrameOpeningUtils.GetFrameHostOpenings(x.FrameHost, true)));
				}
				catch { }
				IList<ElementId> existingMembers = group.GetMemberIds();
				// All() is also true for an empty list, so if nothing was collected the group is
				// left untouched with the same message.
				if (toAdd.All(el => existingMembers.Contains(el.Id)))
				{
					MessageBoxUtilities.ShowMessage1("There is nothing new to add", MessageBoxIcon.Information);
					return;
				}
				// The snapshot must be taken before UngroupMembers, while the group can still
				// report its members, type and location.
				GroupState teststste = new GroupState(group);
				group.UngroupMembers();

				new GroupModifier(_uiDoc.Document, teststste, _progressTitle).ReCreateGroup(toAdd);

			}
			catch (Exception ex)
			{
				// Any failure, including one during ungrouping or recreation, is shown to the user
				// rather than rethrown.
				MessageBoxUtilities.ShowMessage1(ex.Message, MessageBoxIcon.Error);
			}
		}
	}
}
