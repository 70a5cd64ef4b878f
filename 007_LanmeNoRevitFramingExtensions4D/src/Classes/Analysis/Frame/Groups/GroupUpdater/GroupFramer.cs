/*
 * Wraps a framing pass so that a framing group containing the host survives it. BeforeFrame
 * snapshots the group's state, and AfterFrame ungroups the group and rebuilds it from that
 * snapshot plus the new frame elements. Both calls share _currentGroup and _groupState, so
 * BeforeFrame must run before framing and AfterFrame after it. AfterFrame does nothing when no
 * state was captured.
 */
using LanmeNo.ElementExtentions;
using LanmeNo.ElementUtils;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing;
using Autodesk.Revit.DB;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Analysis.Frame.Groups.GroupUpdater
{

    public class GroupFramer
    {
        private readonly WallFramingManager _frameManager;
        private Group _currentGroup;
        private GroupState _groupState;
        private readonly string _progressTitle;

        public GroupFramer(WallFramingManager frameManager, string progressTitle)
        {
            _progressTitle = progressTitle;
            _frameManager = frameManager;
        }

        /// <summary>
        /// Returns true only when the host sits in a mirrored framing group, after telling the
        /// user. Otherwise it returns false, and it captures state only when the host is in a
        /// framing group.
        /// </summary>
        public bool BeforeFrame()
        {
            var result = false;
            _currentGroup = GroupUtils.GetGroup(_frameManager.FrameHost.ParentHost);
            if (_currentGroup != null && _currentGroup.IsFramingGroup())
            {
                if (new UnmirroredFinder().IsFrameHostInMirroredGroup(_frameManager.FrameHost, _currentGroup,
                    out var mirroredHost))
                {
                    FrameGroupUtils.ShowThisGroupIsMirroredMessage();
                    result = true;
                    _currentGroup = null;
                    return result;
                }

                _groupState = new GroupState(_currentGroup);
            }

            return result;
        }

        public void AfterFrame()
        {
            if (_groupState != null)
            {
                try
                {
                    // If framing replaced the group element, the group is looked up again from the
                    // host and snapshotted afresh.
                    if (!_groupState.Group.IsValidElement())
                    {
                        var group = GroupUtils.GetGroup(_frameManager.FrameHost.ParentHost);
                        if (group != null) _groupState = new GroupState(group);
                    }

                    _groupState.Group.UngroupMembers();
                }
                catch
                {
                }


                new GroupModifier(_frameManager.FrameHost.Document, _groupState, _progressTitle).ReCreateGroup(
                    _frameManager.Frame.GetElementsFromFrame(_frameManager.FrameHost.Document));
            }
        }
    }
}
