/*
 * Decides whether two framing hosts are identical by running a chain of checks that stops at the
 * first mismatch. First come identity, uniqueness and model-group rules. Then the outer profile
 * curves, the opening outlines and, for walls, the join types and T-join points are compared after
 * both profiles are moved into one shared coordinate system. ProfileComparerData works out the
 * plane and profile of each host once and caches the costlier values (openings, uniqueness, group
 * type) on first read. Most helpers catch every exception and return null, false or a partial list
 * instead of throwing.
 */
using LanmeNo.CollectionExtensions;
using LanmeNo.CompoundStructureExtensions.Utilities;
using LanmeNo.ElementUtils;
using LanmeNo.Geometry;
using LanmeNo.Geometry.Comparers;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using LanmeNo.Revit.FramingExtensions4D.Classes.Profile;
using LanmeNo.Revit.FramingExtensions4D.Classes.Settings;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;
using System.Linq;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Analysis.Frame.ProfileComparison
{
    /// <summary>
    /// Static comparison helpers. Each check takes the two transforms from GetFinalTransform so
    /// that both profiles are compared with their bottom-left point at the origin and their plane
    /// lying flat.
    /// </summary>
    public class ProfileComparer
    {
        /// <summary>
        /// Собираем преобразованния для проверки, трансформации обоих профилей в единые координаты.
        /// В дальнейшем их можно будет сравнить.
        /// </summary>
        public static bool IsProfilesEqual(
            ProfileComparerData host0, ProfileComparerData host1, FrameHostComaringOptions options)
        {
            // Two frame hosts that resolve to the same parent or main element are equal at once,
            // and all geometry checks are skipped.
            if (host0.Host.GetParentHostOrMainElement().Id == host1.Host.GetParentHostOrMainElement().Id)
                return true;
            // isEqual carries the result through each stage, and every later stage runs only while
            // it is still true.
            bool isEqual = true;
            // The unique-frame flag is compared only when the options ask for it;
            // GetFindIdenticalOptions turns this on.
            if (options.CheckIsUniqueParameter)
                isEqual = host0.IsUniqueFrame == host1.IsUniqueFrame;
            // Group rules come from global settings: with AllHostAreUniqueInGroup, any host inside
            // a model group never matches another host.
            if (isEqual)
            {
                if (isEqual && host0.IsInGroup() && GLOBAL_SETTINGS.AllHostAreUniqueInGroup)
                    isEqual = false;
                if (isEqual && host1.IsInGroup() && GLOBAL_SETTINGS.AllHostAreUniqueInGroup)
                    isEqual = false;
                // The group type and the group instance can each be made part of a host's
                // identity, depending on the settings.
                if (isEqual && GLOBAL_SETTINGS.ModelGroupTypeAffectFrameHostIdentity)
                    isEqual = host0.GroupTypeId == host1.GroupTypeId;
                if (isEqual && GLOBAL_SETTINGS.ModelGroupInstanceAffectFrameHostIdentity)
                    isEqual = host0.Host.ParentHost.GroupId == host1.Host.ParentHost.GroupId;
            }
            // This flag is compared whatever the options say, unlike IsUniqueFrame above.
            if (isEqual)
                isEqual = host0.IsUniqueFrameInGroup == host1.IsUniqueFrameInGroup;
            if (isEqual)
            {
                // Both transforms are built here once and reused by the profile, opening,
                // wall-join and T-join checks.
                GetFinalTransforms(host0, host1, out var finalTransformToProfile0, out var finalTransformToProfile1);
                // The curve counts must match, and then each curve of host0 must equal, within
                // 0.0001, at least one curve of host1 once both are transformed.
                isEqual = host0.Profile.Count == host1.Profile.Count && host0.Profile.All(profile0Curve => host1.Profile.Any(profile1Curve =>
                {
                    var _profile0Curve = profile0Curve.CreateTransformed(finalTransformToProfile0);
                    var _profile1Curve = profile1Curve.CreateTransformed(finalTransformToProfile1);
                    return CurveUtils.IsCurvesEqual(_profile0Curve, _profile1Curve, 0.0001);
                }));
                if (isEqual)
                {
                    // Openings are compared only after the outer profiles match, since the opening
                    // check uses the same transforms.
                    isEqual = IsOpeningEdgeLoopsEqual(host0.OpeningsData, host1.OpeningsData,
                        finalTransformToProfile0, finalTransformToProfile1);
                    // Join checks apply only when the global state is in wall mode; for other host
                    // kinds the profile and opening checks settle the result.
                    if (isEqual && GLOBAL_STATE.IsWall())
                    {
                        isEqual = IsWallJoinsEqual(
                            (host0.ProfilePlane.FrameHost.ParentHost as HostObject),
                            (host1.ProfilePlane.FrameHost.ParentHost as HostObject),
                            finalTransformToProfile0, finalTransformToProfile1);
                        if (isEqual)
                        {
                            // T-joins are checked last, only when the end joins already match.
                            isEqual = IsTJoinsEqual(host0, host1, finalTransformToProfile0,
                                finalTransformToProfile1);
                        }
                    }
                }
            }
            // Stays false from the first stage that fails.
            return isEqual;
        }

        /// <summary>
        /// Builds the normalizing transform for each host separately; either one is null if its
        /// host's calculation threw.
        /// </summary>
        public static void GetFinalTransforms(ProfileComparerData host0, ProfileComparerData host1,
            out Transform finalTransformToProfile0, out Transform finalTransformToProfile1)
        {
            finalTransformToProfile0 = GetFinalTransform(host0);
            finalTransformToProfile1 = GetFinalTransform(host1);
        }

        /// <summary>
        /// The result maps a profile point p to the rotation of (p - bottomLeft) into the XYZ
        /// orientation. For example, with the bottom-left point at (5,2,0), the point (7,2,0) first
        /// becomes (2,0,0) and is then rotated. Returns null if any step throws.
        /// </summary>
        public static Transform GetFinalTransform(ProfileComparerData host)
        {
            Transform finalTransformToProfile = null;
            // Any failure, for example while sorting the endpoints or building the transforms,
            // leaves the result null.
            try
            {
                var pofilePoints = new List<XYZ>();
                // собираем все крайние точки профиля
                host.Profile.ForEach(x =>
                {
                    pofilePoints.Add(CurveUtils.GetEndPoint(x, 0));
                    pofilePoints.Add(CurveUtils.GetEndPoint(x, 1));
                });
                //сортируем их чтобы получить минимум
                pofilePoints.Sort(new XYZ_ByMultipleDirectionComparer(host.ProfilePlane.LeftToRight,
                    host.ProfilePlane.BottomToTop));
                // самая нижняя левая точка
                var mostBottomLeftPnt = pofilePoints.FirstOrDefault();
                // трансформация из основной плоскости профиля в плоскость XYZ (основной ориентации)
                var trfmToRotate = TransformUtils.GetTransformToXYZPlane(host.ProfilePlane.LeftToRight,
                    host.ProfilePlane.BottomToTop, host.ProfilePlane.Normal);
                // перемещаем профиль в ноль, по точке самой левой и самой нижней точки
                var trfmToZero = Transform.CreateTranslation(XYZ.Zero - mostBottomLeftPnt);
                // Revit's Multiply applies the right-hand transform first, so the translation to
                // zero runs before the rotation.
                finalTransformToProfile = trfmToRotate.Multiply(trfmToZero);
            }
            catch
            {
                // ignored
            }

            // Callers that pass this result to CreateTransformed or OfPoint need it to be
            // non-null.
            return finalTransformToProfile;
        }

        /// <summary>
        /// Builds a transform that carries geometry from one host's profile to another's. It
        /// returns null if any step throws.
        /// </summary>
        public static Transform GetFromToTransform(ProfileComparerData from, ProfileComparerData to)
        {
            Transform trfm = null;
            try
            {
                var fromMostBottomLeftPnt = GetMostBottomLeftPoint(from);
                var toMostBottomLeftPnt = GetMostBottomLeftPoint(to);

                // First re-orients the source profile plane onto the target plane, using the
                // source's bottom-left point as the reference point.
                var fromToProfile = @from.ProfilePlane.GetTransformTo(to.ProfilePlane, fromMostBottomLeftPnt);
                var frameParentMoveTransform = Transform.CreateTranslation(toMostBottomLeftPnt - fromMostBottomLeftPnt);
                // The plane change runs first, and then the move by the difference between the two
                // bottom-left points, so the source's anchor lands on the target's anchor.
                trfm = frameParentMoveTransform.Multiply(fromToProfile);
            }
            catch { }

            return trfm;
        }

        /// <summary>
        /// Uses the same endpoint sort as GetFinalTransform to pick the first endpoint along the
        /// plane's left-to-right and bottom-to-top directions.
        /// </summary>
        private static XYZ GetMostBottomLeftPoint(ProfileComparerData from)
        {
            var fromProfilePoints = new List<XYZ>();
            // собираем все крайние точки профиля
            from.Profile.ForEach(x =>
            {
                fromProfilePoints.Add(CurveUtils.GetEndPoint(x, 0));
                fromProfilePoints.Add(CurveUtils.GetEndPoint(x, 1));
            });
            //сортируем их чтобы получить минимум
            fromProfilePoints.Sort(new XYZ_ByMultipleDirectionComparer(from.ProfilePlane.LeftToRight,
                from.ProfilePlane.BottomToTop));
            // Gives null when the profile has no curves.
            return fromProfilePoints.FirstOrDefault();
        }

        /// <summary>
        /// Соединения стен в том же типе
        /// </summary>
        public static bool IsWallJoinsEqual(HostObject hostObject0, HostObject hostObject1,
            Transform finalTransformToProfile0, Transform finalTransformToProfile1)
        {
            // Any exception while reading the cores or joins makes the walls count as different.
            try
            {
                // If either host is not a Wall, the check passes, so non-wall hosts never fail on
                // joins.
                if (hostObject0 is not Wall wall0 || hostObject1 is not Wall wall1) return true;

                var wall0Core =
                    WallCoreConnectionUtilities.GetWallCoreStartEndPoint(wall0,
                        new HostObjectProfileInLayer(new FramingHost(hostObject0),
                            HostObjectProfileUtilities.GetCoreLayer(hostObject0, false, false)), null);
                var wall1Core =
                    WallCoreConnectionUtilities.GetWallCoreStartEndPoint(wall1,
                        new HostObjectProfileInLayer(new FramingHost(hostObject1),
                            HostObjectProfileUtilities.GetCoreLayer(hostObject1, false, false)), null);
                // All four join types (both join slots at the core start and at the core end) must
                // match before any points are compared; otherwise the result is false.
                if (wall0Core.CoreStartInfo.Wall0JoinType == wall1Core.CoreStartInfo.Wall0JoinType
                    && wall0Core.CoreStartInfo.Wall1JoinType == wall1Core.CoreStartInfo.Wall1JoinType
                    && wall0Core.CoreEndInfo.Wall0JoinType == wall1Core.CoreEndInfo.Wall0JoinType
                    && wall0Core.CoreEndInfo.Wall1JoinType == wall1Core.CoreEndInfo.Wall1JoinType)
                {
                    // The real core endpoints are compared after each is normalized by its own
                    // host's transform, so walls in different places can still match.
                    var isStartCoreSame = finalTransformToProfile0.OfPoint(wall0Core.RealCoreStart)
                        .IsTwoPointsEqual(finalTransformToProfile1.OfPoint(wall1Core.RealCoreStart));
                    var isEndCoreSame = finalTransformToProfile0.OfPoint(wall0Core.RealCoreEnd)
                        .IsTwoPointsEqual(finalTransformToProfile1.OfPoint(wall1Core.RealCoreEnd));
                    return isStartCoreSame && isEndCoreSame;
                }
            }
            catch { }
            // Reached on a join-type mismatch or after an exception.
            return false;
        }

        /// <summary>
        /// Тройные соединения, T-шные просто.
        /// </summary>
        public static bool IsTJoinsEqual(ProfileComparerData host0, ProfileComparerData host1,
            Transform finalTransformToProfile0, Transform finalTransformToProfile1)
        {
            // Any exception gives false.
            try
            {
                var host0TIntersections =
                    WallConnectionUtilities.GetTTypeConnectionsFromWall(host0.ProfilePlane.FrameHost, 0.0);
                var host1TIntersections =
                    WallConnectionUtilities.GetTTypeConnectionsFromWall(host1.ProfilePlane.FrameHost, 0.0);
                // Hosts with different T-connection counts never match. When the counts are equal
                // and non-zero, the points are compared.
                if (host0TIntersections.Count == host1TIntersections.Count && host0TIntersections.Count != 0)
                {
                    var tJoinPoints0 = host0TIntersections.Select(x => TotalFrameUtils.GetTIntersectionPoint(x, host0.ProfilePlane.FrameHost, x.Wall0,
                        x.Wall0.GetLocationCurveCurveAsCopy(), x.Wall1.GetLocationCurveCurveAsCopy(),
                        host0.ProfilePlane, 0.0));
                    var tJoinPoints1 = host1TIntersections.Select(x => TotalFrameUtils.GetTIntersectionPoint(x, host1.ProfilePlane.FrameHost, x.Wall0,
                        x.Wall0.GetLocationCurveCurveAsCopy(), x.Wall1.GetLocationCurveCurveAsCopy(),
                        host1.ProfilePlane, 0.0));
                    // Each T-join point of host0 must coincide, after normalization, with some
                    // T-join point of host1.
                    return tJoinPoints0.All(tp0 => tJoinPoints1.Any(tp1 =>
                    {
                        var point0 = finalTransformToProfile0.OfPoint(tp0);
                        var point1 = finalTransformToProfile1.OfPoint(tp1);
                        return point0.IsTwoPointsEqual(point1);
                    }));
                }

                // Reached only when the counts differ or are both zero, so it is true just when
                // neither host has a T-connection.
                return host0TIntersections.Count == host1TIntersections.Count && host0TIntersections.Count == 0;
            }
            catch { }

            return false;
        }

        /// <summary>
        /// Сравниваем контуры всех проемов обоих профилей в единых координатах.
        /// </summary>
        public static bool IsOpeningEdgeLoopsEqual(List<OpeningComparerData> openingData0,
            List<OpeningComparerData> openingData1,
            Transform finalTransformToProfile0,
            Transform finalTransformToProfile1)
        {
            try
            {
                // Every edge of every opening loop is flattened into one curve list per host, so
                // openings are matched curve by curve and not loop by loop.
                var openingEdgeProfiles = openingData0.Select(x => x.OpeningEdgeArray)
                    .SelectMany(x => x.GetEdgesAsCurves());
                var openingProfilesProfile0 = openingEdgeProfiles.ToList();

                var openingEdgeProfilesProfile1 = openingData1.Select(x => x.OpeningEdgeArray)
                        .SelectMany(x => x.GetEdgesAsCurves());
                var openingProfilesProfile1 = openingEdgeProfilesProfile1.ToList();

                // Different total curve counts give false. When both lists are empty, All returns
                // true.
                if (openingProfilesProfile0.Count == openingProfilesProfile1.Count)
                {
                    // Each curve of the first set must match, within 0.0001, at least one curve of
                    // the second set after both are normalized.
                    return openingProfilesProfile0.All(profile0Curve => openingProfilesProfile1.Any(profile1Curve =>
                    {
                        var _profile0Curve = profile0Curve.CreateTransformed(finalTransformToProfile0);
                        var _profile1Curve = profile1Curve.CreateTransformed(finalTransformToProfile1);
                        return _profile0Curve.IsCurvesEqual(_profile1Curve, 0.0001);
                    }));
                }
            }
            catch
            {
            }

            // Reached on a count mismatch or an exception.
            return false;
        }

        /// <summary>
        /// Collects opening outlines from the host face chosen for opening analysis, using the
        /// normal of the frame host's Fv.
        /// </summary>
        public static List<OpeningComparerData> GetOpeningsData(FrameDatumPlane profile0Plane)
        {
            var res = new List<OpeningComparerData>();
            try
            {
                var host = profile0Plane.FrameHost.GetParentHostOrMainElement();
                // Without a face, the empty list is returned.
                if (HostObjectUtilities.GetFaceForOpeningAnalysis(host, profile0Plane.FrameHost.Fv.Normal) is Face face)
                {
                    var innerEdgeLoops = face.EdgeLoops.GetInnerEdgeLoops();
                    foreach (var edgeArray in innerEdgeLoops)
                    {
                        // Each inner loop gets exactly one record: the first edge whose
                        // neighbouring faces were generated by an element in a valid opening
                        // category gives that element's id, and otherwise the loop is stored with
                        // InvalidElementId.
                        var isOpeningWasFound = false;
                        foreach (Edge edge in edgeArray)
                        {
                            // Both faces on either side of the edge are checked, because the
                            // opening element may have generated either one.
                            var elementsOnE0 = host.GetGeneratingElementIds(edge.GetFace(0)).ToList();
                            var elementsOnE1 = host.GetGeneratingElementIds(edge.GetFace(1)).ToList();
                            elementsOnE0.AddRange(elementsOnE1);
                            foreach (var id in elementsOnE0)
                            {
                                var genElement = CollectorUtils.GetElement(host.Document, id);
                                // Elements that are not in a valid opening category are skipped,
                                // so joined or cutting elements of other kinds do not count as
                                // openings.
                                if (!GlobalOpeningSettings.IsValidOpeningCategory(genElement)) continue;

                                var openingComparerData = new OpeningComparerData(genElement.Id, edgeArray);
                                res.Add(openingComparerData);
                                isOpeningWasFound = true;
                                break;
                            }

                            if (isOpeningWasFound) break;
                        }

                        // Loops with no matching opening element are kept anyway, so the loop
                        // counts still match in IsOpeningEdgeLoopsEqual.
                        if (!isOpeningWasFound)
                        {
                            var openingComparerData = new OpeningComparerData(ElementId.InvalidElementId, edgeArray);
                            res.Add(openingComparerData);
                        }
                    }

                    //для проверки разрезов стен
                    var edgesToAdd = new List<Tuple<ElementId, EdgeArray>>();
                    // Openings that cut the outer boundary do not form inner loops, so edges of
                    // the longest loop are grouped by the opening element that generated them.
                    var mostBottomAndLeftEdgeLoops = face.EdgeLoops.GetLongestEdgeLoop();
                    foreach (Edge edge in mostBottomAndLeftEdgeLoops)
                    {
                        var elementsOnE0 = host.GetGeneratingElementIds(edge.GetFace(0)).ToList();
                        var elementsOnE1 = host.GetGeneratingElementIds(edge.GetFace(1)).ToList();
                        elementsOnE0.AddRange(elementsOnE1);
                        foreach (var id in elementsOnE0)
                        {
                            var genElement = CollectorUtils.GetElement(host.Document, id);
                            if (!GlobalOpeningSettings.IsValidOpeningCategory(genElement))
                                continue;

                            // Edges from the same opening element are added to one EdgeArray. An
                            // edge whose two faces come from different valid openings is added
                            // under both ids.
                            var sameOpening = edgesToAdd
                                .Find(x => x.Item1 == genElement.Id);
                            if (sameOpening != null)
                                sameOpening.Item2.Append(edge);
                            else
                            {
                                var tuple = new Tuple<ElementId, EdgeArray>(genElement.Id, new EdgeArray());
                                tuple.Item2.Append(edge);
                                edgesToAdd.Add(tuple);
                            }
                        }
                    }

                    // Adds one record per opening element found on the outer loop, after all
                    // inner-loop records.
                    foreach (var tuple in edgesToAdd)
                    {
                        var openingComparerData =
                            new OpeningComparerData(tuple.Item1, tuple.Item2);
                        res.Add(openingComparerData);
                    }
                }
            }
            catch
            {
                // ignored
            }

            // If an exception was thrown, the records gathered before it are still returned.
            return res;
        }
    }


    /// <summary>
    /// Класс для хранения информации о профиле и его плоскости хоста.
    /// Используется для сравнения хостов.
    /// </summary>
    public class ProfileComparerData
    {
        private FrameDatumPlane _profilePlane;
        public FrameDatumPlane ProfilePlane
        {
            get => _profilePlane;
            set => _profilePlane = value;
        }

        private List<Curve> _profile;
        public List<Curve> Profile
        {
            get => _profile;
            set => _profile = value;
        }

        private Transform _transformToZero;
        public Transform TransformToZero
        {
            get
            {
                // Computed on first read and cached. A null result is not cached, so the
                // calculation runs again on the next read.
                _transformToZero ??= ProfileComparer.GetFinalTransform(this);
                return _transformToZero;
            }
            set => _transformToZero = value;
        }

        private List<EdgeArray> _openingEdgeArrays;

        private List<OpeningComparerData> _openingsData;
        public List<OpeningComparerData> OpeningsData
        {
            get
            {
                // Computed on first read from ProfilePlane. An empty list is cached, but a null
                // assigned through the setter causes a recalculation.
                _openingsData ??= ProfileComparer.GetOpeningsData(ProfilePlane);
                return _openingsData;
            }
            set => _openingsData = value;
        }

        private CoreConnectionInfo _endConnectionInfo;
        private FramingHost _host;

        public FramingHost Host
        {
            get => _host;
            set => _host = value;
        }

        /// <summary>
        /// The nullable backing field makes sure the filter runs at most once, whatever it returns.
        /// </summary>
        private bool? _isUniqueFrame;
        public bool IsUniqueFrame
        {
            get
            {
                _isUniqueFrame ??= IdenticalHosts.UniqueFrameFilter.IsUniqueFrame(Host);
                return _isUniqueFrame.Value;
            }
        }

        /// <summary>
        /// Uses the parent host rather than the frame host, unlike IsUniqueFrame.
        /// </summary>
        private bool? _isUniqueFrameInGroup;
        public bool IsUniqueFrameInGroup
        {
            get
            {
                _isUniqueFrameInGroup ??= IdenticalHosts.UniqueFrameFilter.IsUniqueFrameInGroup(Host.ParentHost);
                return _isUniqueFrameInGroup.Value;
            }
        }

        /// <summary>
        /// Plane and profile are built at once, because every comparison needs them. The profile
        /// includes openings, as its reader's name shows.
        /// </summary>
        public ProfileComparerData(FramingHost frameHost)
        {
            _host = frameHost;
            // The plane combines the frame host with the geometric plane of its parent host
            // object.
            ProfilePlane = new FrameDatumPlane(frameHost, HostObjectUtilities.GetHostObjectPlane(frameHost.ParentHost));
            Profile = CurveUtils.ConvertCurveArrayToList(FrameHostProfileReader.CalculateProfileWithOpenings(frameHost, null));
        }

        public bool? IsSketchCounterClockwise;
        /// <summary>
        /// Checks the group through the parent or main element, while GroupTypeId reads the group
        /// through ParentHost.
        /// </summary>
        public bool IsInGroup()
        {
            return Host.GetParentHostOrMainElement().GroupId != ElementId.InvalidElementId;
        }

        private ElementId _groupTypeId;
        public ElementId GroupTypeId {
            get
            {
                // InvalidElementId is cached when there is no group or group type, so the lookup
                // runs only once.
                if (_groupTypeId == null)
                {
                    var group = Host.ParentHost.GetGroup();
                    if (group != null && group.GroupType != null)
                        _groupTypeId = group.GroupType.Id;
                    else
                        _groupTypeId = ElementId.InvalidElementId;
                }
                return _groupTypeId;
            }
        }
    }

    /// <summary>
    /// Pairs an opening element id (InvalidElementId if no opening element was found) with the edge
    /// loop it produced on the host face.
    /// </summary>
    public class OpeningComparerData
    {
        private ElementId _openingId = ElementId.InvalidElementId;
        public ElementId OpeningId { get => _openingId; set => _openingId = value; }
        public EdgeArray OpeningEdgeArray { get; set; }
        public OpeningComparerData(ElementId openingId, EdgeArray openingEdgeArray)
        {
            OpeningId = openingId;
            OpeningEdgeArray = openingEdgeArray;
        }

        /// <summary>
        /// Compares a single pair of openings. Each curve of this opening must match some curve of
        /// the other within 0.0001 after normalization. Curve counts are not compared, and any
        /// exception gives false.
        /// </summary>
        public bool IsEqual(OpeningComparerData destOpeningData, Transform finalTransformToProfile0, 
            Transform finalTransformToProfile1)
        {
            try
            {
                var openingEdgeProfilesProfile0 = this.OpeningEdgeArray.GetEdgesAsCurves();
                var openingProfilesProfile1 = destOpeningData.OpeningEdgeArray.GetEdgesAsCurves();

                return openingEdgeProfilesProfile0.All(profile0Curve => openingProfilesProfile1.Any(profile1Curve =>
                {
                    var _profile0Curve = profile0Curve.CreateTransformed(finalTransformToProfile0);
                    var _profile1Curve = profile1Curve.CreateTransformed(finalTransformToProfile1);
                    return _profile0Curve.IsCurvesEqual(_profile1Curve, 0.0001);
                }));
            }
            catch
            {
            }

            return false;
        }
    }

    /// <summary>
    /// Options passed to IsProfilesEqual. A new instance has CheckIsUniqueParameter set to false,
    /// so unique and non-unique hosts can match.
    /// </summary>
    public class FrameHostComaringOptions
    {
        public bool CheckIsUniqueParameter { get; set; }
        /// <summary>
        /// The preset used to find identical hosts: it also requires the two IsUniqueFrame flags to
        /// agree.
        /// </summary>
        public static FrameHostComaringOptions GetFindIdenticalOptions()
        {
            return new FrameHostComaringOptions()
            {
                CheckIsUniqueParameter = true,
            };
        }
    }
}
