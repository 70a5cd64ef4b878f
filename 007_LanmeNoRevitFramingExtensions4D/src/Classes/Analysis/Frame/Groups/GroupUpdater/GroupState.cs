/*
 * Records a group just before it is ungrouped, so that it can be rebuilt and its sibling instances
 * updated. The record holds the member ids, the other groups of the same type, the type and its
 * name, the frame group info, whether this was the original main group, the id and the location.
 * GroupLocationInfoInfo stores the group's origin and each host's normal. RecalculateDelta later
 * turns the move from the recorded origin to the recreated group into a translation.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;
using LanmeNo.ElementUtils;
using LanmeNo.Geometry;
using LanmeNo.Utilities.Extensions;
using LanmeNo.Revit.FramingExtensions4D.Classes.Analysis.Frame.Groups.Create.Persistance;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Analysis.Frame.Groups.GroupUpdater
{
	public class GroupState
	{
		Group _group;
		List<ElementId> _originalElementsInGroup = new List<ElementId>();
		List<Group> _sameGroupTypeGroups;
		string _originalGroupTypeName;

		public FrameGroupInfo GroupInfo { get; set; }


		public bool WasOriginalMainGroup { get; set; }
		public long OriginalGroupId { get; set; }

		public GroupState(Group group)
		{
			_group = group;
			_originalElementsInGroup = _group.GetMemberIds().ToList();
			// The group itself is excluded, so this lists only the other instances of the same
			// type.
			_sameGroupTypeGroups = GroupUtils.GetGroupTypeGroups(group, false).Where(x=>x.Id!=group.Id).ToList();
			_originalGroupTypeName = group.GroupType.Name;
			OriginalGroupType = group.GroupType;
			GroupInfo = new FrameGroupInfoProvider().Provide(group);
            // When no frame group info is found, WasOriginalMainGroup keeps its default of false.
            if (GroupInfo != null)
            {
                WasOriginalMainGroup = GroupInfo.IsOriginalGroup(group);
            }
            Location = new GroupLocationInfoInfo(group);
			OriginalGroupId = group.Id.IntOrLong();
		}

		public List<ElementId> OriginalElementsInGroup
		{
			get
			{
				return _originalElementsInGroup;
			}

			set
			{
				_originalElementsInGroup = value;
			}
		}

		public string OriginalGroupTypeName
		{
			get
			{
				return _originalGroupTypeName;
			}

			set
			{
				_originalGroupTypeName = value;
			}
		}

		public GroupType OriginalGroupType { get; set; }

		public List<Group> SameGroupTypeGroups
		{
			get
			{
				return _sameGroupTypeGroups;
			}

			set
			{
				_sameGroupTypeGroups = value;
			}
		}

		public Group Group
		{
			get
			{
				return _group;
			}

			set
			{
				_group = value;
			}
		}
		public GroupLocationInfoInfo Location
		{
			get;set;
		}

	}


	public class GroupLocationInfoInfo
	{

		public XYZ Origin { get; set; }
		public Dictionary<long, XYZ> HostToNormalMap { get; set; }
		public Transform TranslationTransformOriginalToRecreatedGroup { get; set; }


		public GroupLocationInfoInfo(Group g)
		{
			Origin = g.GetLocationPointPoint();
			InitHostNormalMap(g);
		}


		public List<Element> HostsInGroup { get; set; }
		private void InitHostNormalMap(Group g)
		{
			// Keyed by host element id; each value is the host's normal.
			HostToNormalMap = new Dictionary<long, XYZ>();//<HostobjectId,originalNormal> 
			HostsInGroup = FrameGroupUtils.GetHostObjectsInGroup(g);
			foreach (Element hostObj in HostsInGroup)
			{
				// The cast assumes that every element returned is a HostObject.
				HostToNormalMap.Add(hostObj.Id.IntOrLong(), (hostObj as HostObject).GetHostObjectNormal());
			}
		}
		public void RecalculateDelta(Group recreatedGroup)
		{
			// For example, an origin at (0,0,0) and a recreated group at (10,5,0) store a
			// translation of (10,5,0).
			TranslationTransformOriginalToRecreatedGroup = Transform.CreateTranslation(recreatedGroup.GetLocationPointPoint() - Origin);
		}

	}
}
