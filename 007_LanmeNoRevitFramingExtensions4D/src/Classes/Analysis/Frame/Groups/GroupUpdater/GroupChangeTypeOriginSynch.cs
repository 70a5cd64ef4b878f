/*
 * Moves another instance of a group type so that it follows a change applied to the original
 * group. The instance is built from the original's GroupState. ApplyDelta starts from the
 * translation stored by GroupLocationInfoInfo.RecalculateDelta, so that method must run first.
 * GetCommonHost pairs a host in the snapshot with a matching host in the other instance.
 * ApplyDelta then adds a rotation by the angle between the pair's LeftToRight directions and, for
 * a mirrored pair, a reflection. It writes the result to the instance's location point. Profile
 * comparison data is cached by group id, then host id, so that many instances can be processed
 * without recomputing it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using LanmeNo.ElementUtils;
using LanmeNo.Utilities.Extensions;
using LanmeNo.Geometry;
using LanmeNo.GeometryAnalyzer.ValueObjects;
using LanmeNo.Revit.FramingExtensions4D.Classes.Analysis.Frame.ProfileComparison;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Analysis.Frame.Groups.GroupUpdater
{
	public class GroupChangeTypeOriginSynch
	{
		GroupState _originalGroupState;
		/// <summary>
		/// The original group's inner dictionary is created in the constructor; each other instance
		/// gets one on first use.
		/// </summary>
		Dictionary<long, Dictionary<long, ProfileComparerData>> cache = new Dictionary<long, Dictionary<long, ProfileComparerData>>();

		public GroupChangeTypeOriginSynch(GroupState originalGroupState)
		{
			_originalGroupState = originalGroupState;
			cache.Add(_originalGroupState.OriginalGroupId, new Dictionary<long, ProfileComparerData>());
		}

		public void ApplyDelta(Group otherGroupInst)
		{
			GroupLocationInfoInfo originalGroupBeforeChangeLocation = _originalGroupState.Location;
			GroupLocationInfoInfo otherGroupInstLocation = new GroupLocationInfoInfo(otherGroupInst);
			bool isMirrored;
			var commonHost = GetCommonHost(otherGroupInst, originalGroupBeforeChangeLocation,out isMirrored);
			LocationPoint otherGroupInstLocationPoint = otherGroupInst.GetLocationPoint();
			// If no common host is found, only this translation is applied.
			Transform translationRotationTransform = originalGroupBeforeChangeLocation.TranslationTransformOriginalToRecreatedGroup;
			if (commonHost!=null)
			{
				FrameVectorBase originalHostNormalBeforeChangedLocation = new FrameVectorBase(commonHost.Item1);
				FrameVectorBase otherHostNormalAfterChangedLocation = new FrameVectorBase(commonHost.Item2);
				// The rotation axis is the host's bottom-to-top direction for walls, and the
				// global Z axis otherwise.
				XYZ axisOfRetation = originalHostNormalBeforeChangedLocation.BottomToTop;
				if (!GLOBAL_STATE.IsWall())
				{
					axisOfRetation = XYZ.BasisZ;
				}
				// The angle is measured about the axis between the two hosts' LeftToRight
				// directions. For example, X against Y about Z gives a quarter turn, while an
				// angle of 0 or 360 adds no rotation.
				double retationAngle = originalHostNormalBeforeChangedLocation.LeftToRight.GetAngleOnPlane(otherHostNormalAfterChangedLocation.LeftToRight, axisOfRetation);
				if (!retationAngle.Is0Or360())
				{
					// Multiply applies the right-hand transform first, so the translation is
					// applied before the rotation about the instance's own point.
					translationRotationTransform = Transform.CreateRotationAtPoint(axisOfRetation, retationAngle, otherGroupInstLocationPoint.Point).Multiply(translationRotationTransform);
				}
				if (isMirrored)
				{
					Transform mirroreTransform = Transform.CreateReflection(Plane.CreateByNormalAndOrigin(otherHostNormalAfterChangedLocation.LeftToRight, XYZ.Zero));
					// The reflection plane passes through the instance's point with LeftToRight as
					// its normal, and is applied after the rotation.
					translationRotationTransform = Transform.CreateReflection(Plane.CreateByNormalAndOrigin(otherHostNormalAfterChangedLocation.LeftToRight, otherGroupInstLocationPoint.Point)).Multiply(translationRotationTransform);
				}
			}
			XYZ newLocation = translationRotationTransform.OfPoint(otherGroupInstLocationPoint.Point);
			// Assigning Point to the LocationPoint moves the group instance.
			otherGroupInstLocationPoint.Point = newLocation;
		}

		/// <summary>
		/// Compares every host in the other instance with every host in the snapshot. A mirrored
		/// pair returns at once with isMirrored set. In non-wall mode, a mirrored pair whose
		/// profiles are also equal is only recorded as a plain candidate. A pair with equal
		/// profiles returns at once, unmirrored.
		/// </summary>
		private Tuple<HostObject, HostObject> GetCommonHost(Group otherGroupInst, GroupLocationInfoInfo originalGroupBeforeChangeLocation,out bool isMirrored)
		{
			isMirrored = false;
			try
			{
				List<Tuple<Tuple<HostObject,HostObject>,bool>> plainRes = new List<Tuple<Tuple<HostObject, HostObject>,bool>>();
				List<Tuple<Tuple<HostObject, HostObject>, bool>> mirroredRes = new List<Tuple<Tuple<HostObject, HostObject>, bool>>();

				foreach (Element otherGroupInstHost in FrameGroupUtils.GetHostObjectsInGroup(otherGroupInst))
				{
					if (!cache.ContainsKey(otherGroupInst.Id.IntOrLong()))
					{
						cache.Add(otherGroupInst.Id.IntOrLong(), new Dictionary<long, ProfileComparerData>());

					}
					ProfileComparerData otherhosProf;
					if (!cache[otherGroupInst.Id.IntOrLong()].TryGetValue(otherGroupInstHost.Id.IntOrLong(), out otherhosProf))
					{
						otherhosProf = UnmirroredFinder.GetProfileComparerData(otherGroupInstHost);
						cache[otherGroupInst.Id.IntOrLong()][otherGroupInstHost.Id.IntOrLong()] = otherhosProf;
					}
					foreach (Element originalHostobject in originalGroupBeforeChangeLocation.HostsInGroup)
					{
						ProfileComparerData originalHostProf;
						if (!cache[_originalGroupState.OriginalGroupId].TryGetValue(originalHostobject.Id.IntOrLong(), out originalHostProf))
						{
							originalHostProf = UnmirroredFinder.GetProfileComparerData(originalHostobject);
							cache[_originalGroupState.OriginalGroupId][originalHostobject.Id.IntOrLong()] = originalHostProf;
						}
						if (UnmirroredFinder.IsMirrored(originalHostProf, otherhosProf, otherGroupInst.Document))
						{
							if(!GLOBAL_STATE.IsWall() && ProfileComparer.IsProfilesEqual(originalHostProf, otherhosProf, new FrameHostComaringOptions()))
							{
								plainRes.Add(new Tuple<Tuple<HostObject, HostObject>, bool>(new Tuple<HostObject, HostObject>(originalHostProf.Host.ParentHost, otherhosProf.Host.ParentHost),false));
								// The break leaves the inner loop only, so the next host of the
								// other instance is still examined.
								break;
							}
							isMirrored = true;
							return new Tuple<HostObject, HostObject>(originalHostProf.Host.ParentHost, otherhosProf.Host.ParentHost);

						}
						if (ProfileComparer.IsProfilesEqual(originalHostProf, otherhosProf, new FrameHostComaringOptions()))
						{
							return new Tuple<HostObject, HostObject>(originalHostProf.Host.ParentHost, otherhosProf.Host.ParentHost);
						}
					}
				}
				// The first plain candidate is used only when no direct match returned earlier.
				if(plainRes.Any())
				{
					isMirrored = false;
					
					return plainRes.FirstOrDefault().Item1;
				}
				
			}
			catch { throw; }
			// Null means no pair of hosts matched, and ApplyDelta then applies only the
			// translation.
			return null;
		}
	}
}
