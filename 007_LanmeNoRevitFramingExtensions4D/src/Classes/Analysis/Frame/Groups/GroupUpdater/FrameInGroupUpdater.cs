/*
 * Wraps an update of a wall's framing inside a framing group, in the same two steps as the
 * deleter. BeforeUpdate refuses mirrored groups. It ungroups only when at least one of the frame's
 * beams belongs to the host's group, keeping a GroupState snapshot. AfterUpdate rebuilds the group
 * and passes the frame's elements as they are after the update, so regenerated members rejoin it.
 */
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using LanmeNo.ElementUtils;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing;
using LanmeNo.Revit.FramingExtensions4D.Classes.Analysis.Frame.ProfileComparison;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Analysis.Frame.Groups.GroupUpdater
{
	public class FrameInGroupUpdater
	{
		readonly WallFramingManager _frameManager;
		Group _currentGroup;
		GroupState _groupState;
		readonly string _progressTitle;

		public FrameInGroupUpdater(WallFramingManager frameManager, string progressTitle)
		{
			_progressTitle = progressTitle;
			_frameManager = frameManager;
		}

		public bool BeforeUpdate()
		{
			bool suppresUpdate = false;
			_currentGroup = GroupUtils.GetGroup(_frameManager.FrameHost.ParentHost);
			if (_currentGroup != null && FrameGroupUtils.IsFramingGroup(_currentGroup))
			{
				Framing.FramingServices.FramingHost otherHost;
				if (new UnmirroredFinder().IsFrameHostInMirroredGroup(_frameManager.FrameHost, _currentGroup, out otherHost))
				{
					FrameGroupUtils.ShowThisGroupIsMirroredMessage();
					suppresUpdate = true;
					_currentGroup = null;
					return suppresUpdate;
				}
				// When none of the frame's beams carry this group's id, the group is left intact.
				// Returning false lets the update run. No snapshot is taken, so AfterUpdate does
				// nothing.
				if (!_frameManager.Frame.GetAllFrameBeams(_frameManager.FrameHost.Document).Any(x => x.GroupId == _currentGroup.Id))
				{
					return false;
				}
				UnGroup();
			}
			return suppresUpdate;
		}

		public void AfterUpdate()
		{
			if (_groupState != null)
			{
                new GroupModifier(_frameManager.FrameHost.Document, _groupState, _progressTitle).ReCreateGroup(FrameGroupUtils.GetElementsFromFrame(_frameManager.Frame, _frameManager.FrameHost.Document));
			}
		}

		void UnGroup()
		{
			if (_currentGroup!=null)
			{
				_groupState = new GroupState(_currentGroup);
				_currentGroup.UngroupMembers();
			}
		}
	}
}
