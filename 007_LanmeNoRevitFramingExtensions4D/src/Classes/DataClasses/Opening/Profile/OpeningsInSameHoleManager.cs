/*
 * Works out which frame openings share one profile hole, using the profile equality comparer to
 * group them, and treats a shared hole as a problem when the openings in it are joined side by
 * side across the frame's left-to-right direction instead of only stacked.
 * CheckIfOpeningsSharesSameProfileHoleAndIsNotSimplyHorizontalyConnected drops such openings from
 * the opening list and records their hole. GetProfilesClearedOfOpeningIntances must run after it,
 * since it turns the recorded holes back into outlines by matching face loops pushed onto the
 * frame plane. FilterOutOpeningsInSameHoleAndWithVerticalJoins applies the same join test to bare
 * opening infos without needing a frame.
 */
#region

using System.Collections.Generic;
using System.Linq;
using LanmeNo.CollectionExtensions;
using LanmeNo.Geometry;

#endregion

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening.Profile
{
    public class OpeningsInSameHoleManager
    {
        /// <summary>
        /// Supplies the LeftToRight direction and is handed to the opening-info line getters when
        /// join planes are built.
        /// </summary>
        private readonly GeometryAnalyzer.ValueObjects.FrameVectorBase _fv;
        /// <summary>
        /// Set only by the list-taking constructor; CheckIf... removes items from this same list
        /// object, so a caller holding the list sees the removals.
        /// </summary>
        private readonly List<FrameOpening> _frameOpenings;
        /// <summary>
        /// Left null by the vector-only constructor, which MoveOnFramePlane cannot work without.
        /// </summary>
        private readonly Classes.Profile.FrameDatumPlane _framePlane;

        public OpeningsInSameHoleManager(List<FrameOpening> frameOpenings, Classes.Profile.FrameDatumPlane framePlane)
            : this(framePlane)
        {
            _frameOpenings = frameOpenings;
        }

        /// <summary>
        /// Filled by CheckIf... and read lazily by GetProfilesClearedOfOpeningIntances; holds one
        /// representative profile per rejected hole.
        /// </summary>
        readonly List<Geometry.DataClasses.ProfileCurveModel> _holesWithClearedOutOpeningInstances = new List<Geometry.DataClasses.ProfileCurveModel>();
        
        public OpeningsInSameHoleManager(Classes.Profile.FrameDatumPlane framePlane)
        {
            _framePlane = framePlane;
            // The datum plane also serves as the frame vector source.
            _fv = framePlane;
        }

        /// <summary>
        /// With only a vector, this instance suits FilterOutOpeningsInSameHoleAndWithVerticalJoins
        /// and HasVerticalOrMixedJoins, which read nothing but _fv.
        /// </summary>
        public OpeningsInSameHoleManager(GeometryAnalyzer.ValueObjects.FrameVectorBase fv)
        {
            _fv = fv;
        }

        public void CheckIfOpeningsSharesSameProfileHoleAndIsNotSimplyHorizontalyConnected()
        {
            try
            {
                // Openings with no info or no profile are skipped, so they can never be removed
                // here.
                var openingsInSameHoles = _frameOpenings
                  .Where(x => x?.OpeningInfo?.ProfileOfOpening != null)
                  .Select(x => x.OpeningInfo)
                  .GroupBy(x => x.ProfileOfOpening, new Geometry.DataClasses.ProfileCurveModelEqualityComparer()).ToList();

                foreach (var openingsInSameHole in openingsInSameHoles)
                {
                    if (openingsInSameHole.Count() > 1)
                    {
                        if (HasVerticalOrMixedJoins(openingsInSameHole))
                        {
                            // All profiles in a group are equal under the comparer, so the first
                            // one stands for the whole hole.
                            _holesWithClearedOutOpeningInstances
                                .Add(openingsInSameHole.First().ProfileOfOpening);

                            foreach (var frameOpeningInfo in openingsInSameHole)
                            {
                                // Every frame opening whose OpeningInfo is == to a grouped info is
                                // removed, not just the first match.
                                _frameOpenings.RemoveAll(frameOpening => frameOpening.OpeningInfo == frameOpeningInfo);
                            }
                        }

                    }
                }
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Builds, for each opening with both side lines, a slab bounded by a plane at the left
        /// line's midpoint facing LeftToRight and one at the right line's midpoint facing the
        /// opposite way, then reports true if any two slabs intersect or coincide. Openings missing
        /// a side line take no part in the test.
        /// </summary>
        private bool HasVerticalOrMixedJoins(IGrouping<Geometry.DataClasses.ProfileCurveModel, FrameOpeningInfo> openingsInSameHole)
        {
            List<WorkshopDrawings.Model.TwoBoundingPlanes> listOfJoinPlanes = new List<WorkshopDrawings.Model.TwoBoundingPlanes>();

            foreach (FrameOpeningInfo info in openingsInSameHole)
            {
                Autodesk.Revit.DB.Line leftLine = info.GetLeftLineFromWitdthHeight(_fv);
                Autodesk.Revit.DB.Line rightLine = info.GetRightLineFromWidthHeight(_fv);

                if (leftLine != null && rightLine != null)
                {
                    Autodesk.Revit.DB.Plane leftToRightPlane =
                                           Autodesk.Revit.DB.Plane.CreateByNormalAndOrigin(
                                               _fv.LeftToRight, leftLine.GetMiddlePointOfCurve());

                    Autodesk.Revit.DB.Plane rightToLeftPlane =
                       Autodesk.Revit.DB.Plane.CreateByNormalAndOrigin(
                           _fv.LeftToRight.Negate(), rightLine.GetMiddlePointOfCurve());

                    var joinPlanes = new WorkshopDrawings.Model.TwoBoundingPlanes(
                        leftToRightPlane,
                        rightToLeftPlane);

                    listOfJoinPlanes.Add(joinPlanes);
                }
            }

            // Any overlapping pair sets the flag; break leaves only the inner loop, so the outer
            // scan keeps going without changing the outcome.
            bool hasVerticalOrMixedJoins = false;

            //if there are actually 0 or 1 openings there is no way there is any vertical or mixed join

            for (int i = 0; i < listOfJoinPlanes.Count - 1; i++)
            {
                for (int j = i + 1; j < listOfJoinPlanes.Count; j++)
                {
                    if (listOfJoinPlanes[i].IsBoundsIntersectingOrEqual(listOfJoinPlanes[j]))
                    {
                        hasVerticalOrMixedJoins = true;
                        break;
                    }
                }
            }

            // This is the same list object reversed in place, so the second pass tests each pair
            // with its arguments swapped: for A, B, C the first pass tests A-B, A-C, B-C and this
            // one C-B, C-A, B-A.
            var listOfJoinPlanesInverted = listOfJoinPlanes;
            listOfJoinPlanesInverted.Reverse();
            for (int i = 0; i < listOfJoinPlanesInverted.Count - 1; i++)
            {
                for (int j = i + 1; j < listOfJoinPlanesInverted.Count; j++)
                {
                    if (listOfJoinPlanesInverted[i].IsBoundsIntersectingOrEqual(listOfJoinPlanesInverted[j]))
                    {
                        hasVerticalOrMixedJoins = true;
                        break;
                    }
                }
            }

            return hasVerticalOrMixedJoins;
        }

        /// <summary>
        /// Unlike the check above, clears the profile of every opening in any shared hole
        /// regardless of join type; a null argument falls back to the stored list, and any
        /// exception is silently ignored.
        /// </summary>
        public void NulifyOpeningProfilesWhenTheyShareSameHole(List<FrameOpening> frameOpenings)
        {
            try
            {
                var openingsInSameHoles = (frameOpenings ?? _frameOpenings)
                     .Where(x => x?.OpeningInfo?.ProfileOfOpening != null)
                     .GroupBy(x => x.OpeningInfo.ProfileOfOpening, new Geometry.DataClasses.ProfileCurveModelEqualityComparer()).ToList();

                foreach (var openingsInSameHole in openingsInSameHoles)
                {
                    if (openingsInSameHole.Count() > 1)
                    {
                        openingsInSameHole.ForEachExt(x => { x.OpeningInfo.ProfileOfOpening = null; });
                    }
                }
            }
            catch
            {

            }
        }

        /// <summary>
        /// An iterator, so nothing runs and the recorded holes are not read until the result is
        /// enumerated.
        /// </summary>
        public IEnumerable<Extentions.Utilities.ExtendedOutline> GetProfilesClearedOfOpeningIntances(
          Analysis.Profile.FaceClosedLoopsAnalyzer openingProfileAnalyzer,
          Classes.Profile.HostObjectProfileInLayer frameProfileInLayer,
          TotalFrame frame
          )
        {
            if (_holesWithClearedOutOpeningInstances.Any())
            {
                // Only loops tagged as door loops or simple closed loops are candidates for a
                // recorded hole.
                var closedLoops = openingProfileAnalyzer.ClosedLoopsOfFace.FindAll(x => x.Item1.Tag == "DoorLoop" || x.Item1.Tag == "SimpleClosedLoop");

                foreach (var doorLoop in closedLoops)
                {
                    // Loop curves are pushed onto the frame plane first so they can be compared
                    // with the stored hole profiles.
                    if (_holesWithClearedOutOpeningInstances.Any(x => AreCurvesEqual(x.AllCurves, MoveOnFramePlane(doorLoop.Item1.Profile))))
                    {
                        Extentions.Utilities.ExtendedOutline outline = Extentions.Utilities.OpeningProfilesUtilities.GetOutlineho(doorLoop.Item1.Profile);
                        outline.Profile = doorLoop.Item1;

                        // Attaches the data needed to generate a uid for the outline from its edge
                        // references in the given layer profile and frame.
                        Classes.Framing.Update.Openings.SideCutOutOpening.SideCutOutOpeningManager.SetDataForOpeningUidGenerationFromEdgeReferences(
                                  outline,
                                  doorLoop.Item1.Profile,
                                  frameProfileInLayer, frame);

                        yield return outline;
                    }
                }
            }
        }
        /// <summary>
        /// Projects each curve onto the frame datum plane, keeping the input order.
        /// </summary>
        private List<Autodesk.Revit.DB.Curve> MoveOnFramePlane(List<Autodesk.Revit.DB.Curve> profile)
        {
            return profile.Select(x =>
            {
                return _framePlane.PushCurveOnPlane(x);
            }).ToList();
        }

        /// <summary>
        /// True when both lists have the same count and each curve of the first matches some curve
        /// of the second as judged by IsCurvesEqualAnyDirection; matches need not be one-to-one,
        /// and any exception yields false.
        /// </summary>
        public bool AreCurvesEqual(List<Autodesk.Revit.DB.Curve> collectionOne, List<Autodesk.Revit.DB.Curve> collectionTwo)
        {
            try
            {
                if (collectionOne.Count == collectionTwo.Count)
                {
                    return collectionOne.All(cOne => Geometry.CurveUtils.IsCurvesEqualAnyDirection(cOne, collectionTwo));
                }
            }
            catch
            {

            }

            return false;
        }

        //i need this for framing opening info. but in the beginning, i have framing oipening info, but not any frame. that is why
        //i need to make this where Revit or a class which uses only Geometry can do it, without instatiation of a framing opening
        //and actual frame
        public List<FrameOpeningInfo> FilterOutOpeningsInSameHoleAndWithVerticalJoins(
            List<FrameOpeningInfo> openingInfos)
        {
            try
            {
                // Result order differs from the input: grouped openings come first, group by
                // group, and openings without a profile are appended last.
                List<FrameOpeningInfo> infosWithoutInvalidProfiles = new List<FrameOpeningInfo>();

                var openingsInSameHoles = openingInfos
                   .Where(x => x?.ProfileOfOpening != null)
                   .GroupBy(x => x.ProfileOfOpening, new Geometry.DataClasses.ProfileCurveModelEqualityComparer()).ToList();

                foreach (var openingsInSameHole in openingsInSameHoles)
                {
                    if (openingsInSameHole.Count() > 1)
                    {
                        // A shared hole is kept only when its openings have no side-by-side
                        // overlap; single-opening holes are always kept.
                        if (!HasVerticalOrMixedJoins(openingsInSameHole))
                        {
                            infosWithoutInvalidProfiles.AddRange(openingsInSameHole);
                        }
                    }
                    else
                    {
                        infosWithoutInvalidProfiles.AddRange(openingsInSameHole);
                    }
                }

                //openings which does not have profile at all
                infosWithoutInvalidProfiles.AddRange(openingInfos.Where(x => x.ProfileOfOpening == null));
                return infosWithoutInvalidProfiles;
            }
            catch
            {

            }

            // If any step throws, such as on a null entry in the list, the input list is returned
            // unfiltered.
            return openingInfos;
        }
    }
}
