/*
 * Wraps a change to a framing host that sits in a framing group. BeforeUpdate must run first. It
 * finds the host's group, and if the host is in a mirrored group it shows a message and returns
 * true so the caller can skip the update. Otherwise it snapshots the group and ungroups it.
 * AfterUpdate then rebuilds the group from that snapshot with an empty extra-element list. Both
 * calls share _currentGroup and _groupState.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using LanmeNo.ElementUtils;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Analysis.Frame.Groups.GroupUpdater
{
	public class FrameInGroupDeleter
	{
		Group _currentGroup;
		GroupState _groupState;
		readonly string _progressTitle;
		readonly Framing.FramingServices.FramingHost _frameHost;

		public FrameInGroupDeleter(LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices.FramingHost frameHost, string progressTitle)
		{
			_progressTitle = progressTitle;
			_frameHost = frameHost;
		}

		public bool BeforeUpdate()
		{
			bool suppresUpdate = false;
			_currentGroup = GroupUtils.GetGroup(_frameHost.ParentHost);
			if (_currentGroup != null && FrameGroupUtils.IsFramingGroup(_currentGroup))
			{
				Framing.FramingServices.FramingHost otherHost;
				if (new UnmirroredFinder().IsFrameHostInMirroredGroup(_frameHost, _currentGroup, out otherHost))
				{
					FrameGroupUtils.ShowThisGroupIsMirroredMessage();
					suppresUpdate = true;
					_currentGroup = null;
					return suppresUpdate;
				}
				UnGroup();
			}
			return suppresUpdate;
		}

		public void AfterUpdate()
		{
			if (_groupState != null)
			{
				new GroupModifier(_frameHost.Document, _groupState, _progressTitle).ReCreateGroup(new List<Element>());
			}
		}

		void UnGroup()
		{
			if (_currentGroup != null)
			{
				_groupState = new GroupState(_currentGroup);
				_currentGroup.UngroupMembers();
			}
		}
	}
}
