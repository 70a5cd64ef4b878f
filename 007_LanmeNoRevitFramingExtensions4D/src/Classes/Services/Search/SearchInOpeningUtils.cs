/*
 * Extension methods that find, by a beam's unique id, the vertical segment holding that stud. They
 * walk the frame's openings in order and look in trimmer, king, top trimmer or bottom trimmer
 * managers, including the shared left and right managers of joined openings. Each search returns
 * the first match and, depending on the method, also the opening it belongs to and a custom
 * connection from the matching custom type, chosen with isRightStud. Lighter overloads forward to
 * the fullest one and discard the out values they don't expose. Every search swallows exceptions
 * and returns the segment it last held.
 */
using System.Linq;

using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening.Trimmer;
using LanmeNo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Services.Search
{
    public static class SearchInOpeningUtils
    {
        /// <summary>
        /// Runs the same search as the overload below and throws away the found opening.
        /// </summary>
        public static VerticalFrameSegment SearchTrimmerStuds(this TotalFrame frame, string studUid,
            bool onlyJoinedOpening = false,
            bool includeJoinedOpeningMostLeftRightTrimmerManagers = true)
        {
            FrameOpening _;
            return SearchTrimmerStuds(frame, studUid, out _, onlyJoinedOpening, includeJoinedOpeningMostLeftRightTrimmerManagers);
        }
        
        public static VerticalFrameSegment SearchTrimmerStuds(this TotalFrame frame, string studUid, out FrameOpening foundOpening,
            bool onlyJoinedOpening = false, 
            bool includeJoinedOpeningMostLeftRightTrimmerManagers = true)
        {
            VerticalFrameSegment searchedVerticalFrameSegment = null;
            foundOpening = null;
            try
            {
                if (frame != null && frame.HasFrameOpenings())
                {
                    foreach (var opening in frame.FrameOpenings)
                    {
                        if (opening is null)
                            continue;
                        // Openings with neither trimmers nor a joined opening are skipped, and
                        // onlyJoinedOpening then narrows the search to joined openings. Example:
                        // with openings A (trimmers only) and B (joined), onlyJoinedOpening true
                        // searches only B, and false searches A and then B.
                        if (opening.HasTrimmers() || opening.IsJoinedOpening())
                        {
                            if (onlyJoinedOpening && !opening.IsJoinedOpening())
                                continue;
                            // Only segments reporting framing beams are tested, and the first
                            // whose beam manager holds studUid wins. The
                            // includeJoinedOpeningMostLeftRightTrimmerManagers flag is passed
                            // straight through to GetAllTrimmerStudSegments.
                            searchedVerticalFrameSegment = opening
                                .GetAllTrimmerStudSegments(includeJoinedOpeningMostLeftRightTrimmerManagers)
                                .Where(b => b.HasFramingBeams())
                                .FirstOrDefault(x => x.ProfileCurve.FramingBeamsMngr.IsBeamPresent(studUid));
                            // A hit ends the scan at once, so later openings are never checked and
                            // the first matching opening in FrameOpenings order is reported.
                            if (searchedVerticalFrameSegment != null)
                            {
                                foundOpening = opening;
                                return searchedVerticalFrameSegment;
                            }
                        }
                    }
                }
            }
            catch { }
            // This line is reached only without a match, so it returns null with foundOpening
            // null, and an exception anywhere in the scan also ends here.
            return searchedVerticalFrameSegment;
        }

        /// <summary>
        /// Walks each qualifying opening's trimmer managers instead of its segments, so the manager
        /// owning the stud is known and its custom trimmer type can supply the connection.
        /// </summary>
        public static VerticalFrameSegment SearchTrimmerStudsByBeamUid(this TotalFrame frame, string studUid, out FrameOpening foundOpening, out CustomConnectionBase customConnection, 
            bool onlyJoinedOpening = false, 
            bool includeJoinedOpeningMostLeftRightTrimmerManagers = true)
        {
            customConnection = null;
            VerticalFrameSegment searchedVerticalFrameSegment = null;
            foundOpening = null;
            try
            {
                if (frame != null && frame.HasFrameOpenings())
                {
                    foreach (var opening in frame.FrameOpenings)
                    {
                        if (opening is null)
                            continue;
                        if (opening.HasTrimmers() || opening.IsJoinedOpening())
                        {
                            if (onlyJoinedOpening && !opening.IsJoinedOpening())
                                continue;
                            // The manager search fills isRightStud, and the value is then passed
                            // to GetCustomConnection.
                            bool isRightStud = false;
                            foreach (SingleTrimmerStudManager item in opening.GetAllTrimmerManagers(includeJoinedOpeningMostLeftRightTrimmerManagers))
                            {
                                // A manager that cannot be cast to TrimmerStudManager throws
                                // InvalidCastException, which ends the whole search through the
                                // catch below.
                                searchedVerticalFrameSegment = ((TrimmerStudManager)item).SearchStudManagerByBeamUid(studUid, out isRightStud);
                                if (searchedVerticalFrameSegment != null)
                                {
                                    // If the manager has no custom trimmer type, the connection
                                    // stays null while the segment and opening are still returned.
                                    customConnection = item?.CustomTrimmerType?.GetCustomConnection(isRightStud);
                                    foundOpening = opening;
                                    return searchedVerticalFrameSegment;
                                }
                            }
                        }
                    }
                }
            }
            catch { }
            // If GetCustomConnection throws after a match, the swallowed exception leads here with
            // the found segment still set and foundOpening left null.
            return searchedVerticalFrameSegment;
        }

        /// <summary>
        /// Searches only the shared outer trimmer managers of joined openings, left before right,
        /// and reports the joined group's most left or most right opening rather than the opening
        /// being iterated.
        /// </summary>
        public static VerticalFrameSegment SearchJoinedOpeningMostLeftRightTrimmerStuds(this TotalFrame frame, string studUid, out FrameOpening foundOpening)
        {
            VerticalFrameSegment searchedVerticalFrameSegment = null;
            foundOpening = null;
            try
            {
                if (frame != null && frame.HasFrameOpenings())
                {
                    foreach (var opening in frame.FrameOpenings)
                    {
                        if (opening is null)
                            continue;
                        if (opening.IsJoinedOpening())
                        {
                            searchedVerticalFrameSegment = opening.JoinedOpening.LeftTrimmerManager
                                .GetAllSegments()
                                .Where(b => b.HasFramingBeams())
                                .FirstOrDefault(x => x.ProfileCurve.FramingBeamsMngr.IsBeamPresent(studUid));
                            if (searchedVerticalFrameSegment != null)
                            {
                                foundOpening = opening.JoinedOpening.GetMostLeftOpening();
                                return searchedVerticalFrameSegment;
                            }

                            // The right manager is checked only when the left one had no match, so
                            // a uid present in both resolves to the left side.
                            searchedVerticalFrameSegment = opening.JoinedOpening.RightTrimmerManager
                                .GetAllSegments()
                                .Where(b => b.HasFramingBeams())
                                .FirstOrDefault(x => x.ProfileCurve.FramingBeamsMngr.IsBeamPresent(studUid));
                            if (searchedVerticalFrameSegment != null)
                            {
                                foundOpening = opening.JoinedOpening.GetMostRightOpening();
                                return searchedVerticalFrameSegment;
                            }
                        }
                    }
                }
            }
            catch { }
            return searchedVerticalFrameSegment;
        }

        /// <summary>
        /// These king-search overloads fill in the out parameters they don't expose and forward to
        /// the four-argument version.
        /// </summary>
        public static VerticalFrameSegment SearchKingStudsByBeamUid(this TotalFrame frame, string studUid, bool onlyJoinedOpening = false)
        {
            FrameOpening _;
            return SearchKingStudsByBeamUid(frame, studUid, out _, onlyJoinedOpening);
        }

        public static VerticalFrameSegment SearchKingStudsByBeamUid(this TotalFrame frame, string studUid, out CustomConnectionBase customConnection, bool onlyJoinedOpening = false)
        {
            FrameOpening _;
            return SearchKingStudsByBeamUid(frame, studUid, out _, out customConnection, onlyJoinedOpening);
        }

        public static VerticalFrameSegment SearchKingStudsByBeamUid(this TotalFrame frame, string studUid, out FrameOpening foundOpening, bool onlyJoinedOpening = false)
        {
            CustomConnectionBase _;
            return SearchKingStudsByBeamUid(frame, studUid, out foundOpening, out _, onlyJoinedOpening);
        }

        /// <summary>
        /// For each opening, a joined opening's left and right king managers are searched before
        /// the onlyJoinedOpening filter, and then the opening's own KingStudsManager. Example: with
        /// onlyJoinedOpening true and a plain opening P holding the uid in its KingStudsManager, P
        /// is skipped at the filter and the search moves on.
        /// </summary>
        public static VerticalFrameSegment SearchKingStudsByBeamUid(this TotalFrame frame, string studUid,
            out FrameOpening foundOpening,
            out CustomConnectionBase customConnection, 
            bool onlyJoinedOpening = false)
        {
            customConnection = null;
            VerticalFrameSegment searchedVerticalFrameSegment = null;
            foundOpening = null;
            try
            {
                if (frame != null && frame.HasFrameOpenings())
                {
                    foreach (var opening in frame.FrameOpenings)
                    {
                        if (opening is null)
                            continue;
                        bool isRightStud = false;
                        if (opening.IsJoinedOpening())
                        {
                            searchedVerticalFrameSegment = ((TrimmerStudManager)opening.JoinedOpening.LeftKingManager).SearchStudManagerByBeamUid(studUid, out isRightStud);
                            if (searchedVerticalFrameSegment != null)
                            {
                                customConnection = opening?.JoinedOpening?.LeftKingManager?.CustomKingType?.GetCustomConnection(isRightStud);
                                // The joined group's most left opening is reported, not
                                // necessarily the opening being iterated, and the right branch
                                // below does the same with the most right opening.
                                foundOpening = opening.JoinedOpening.GetMostLeftOpening();
                                return searchedVerticalFrameSegment;
                            }
                            searchedVerticalFrameSegment = ((TrimmerStudManager)opening.JoinedOpening.RightKingManager).SearchStudManagerByBeamUid(studUid, out isRightStud);
                            if (searchedVerticalFrameSegment != null)
                            {
                                customConnection = opening?.JoinedOpening?.RightKingManager?.CustomKingType?.GetCustomConnection(isRightStud);
                                foundOpening = opening.JoinedOpening.GetMostRightOpening();
                                return searchedVerticalFrameSegment;
                            }
                        }
                        if (onlyJoinedOpening && !opening.IsJoinedOpening())
                            continue;
                        // A joined opening with no match in its shared king managers still reaches
                        // its own KingStudsManager here.
                        if (opening?.KingStudsManager != null)
                        {
                            searchedVerticalFrameSegment = ((TrimmerStudManager)opening.KingStudsManager).SearchStudManagerByBeamUid(studUid, out isRightStud);
                            if (searchedVerticalFrameSegment != null)
                            {
                                // Unlike the joined branches above, the connection here comes from
                                // the opening's settings rather than from the manager.
                                customConnection = opening?.OpeningSettings?.CustomKingType?.GetCustomConnection(isRightStud);
                                foundOpening = opening;
                                return searchedVerticalFrameSegment;
                            }
                        }
                    }
                }
            }
            catch { }
            return searchedVerticalFrameSegment;
        }

        /// <summary>
        /// Searches each opening's own BottomTrimmerStudsManager before its joined opening's bottom
        /// trimmer managers, with no opening reported and no joined-only filter.
        /// </summary>
        public static VerticalFrameSegment SearchBottomTrimmerStuds(this TotalFrame frame, string studUid, out CustomConnectionBase customConnection)
        {
            customConnection = null;
            VerticalFrameSegment searchedVerticalFrameSegment = null;
            try
            {
                if (frame != null && frame.HasFrameOpenings())
                {
                    foreach (var opening in frame.FrameOpenings)
                    {
                        if (opening is null)
                            continue;
                        bool isRightStud = false;
                        if (opening.BottomTrimmerStudsManager != null)
                        {
                            searchedVerticalFrameSegment = ((TrimmerStudManager)opening.BottomTrimmerStudsManager).SearchStudManagerByBeamUid(studUid, out isRightStud);
                            if (searchedVerticalFrameSegment != null)
                            {
                                customConnection = opening?.OpeningSettings?.CustomBottomTrimmerType?.GetCustomConnection(isRightStud);
                                return searchedVerticalFrameSegment;
                            }
                        }
                        if (opening.IsJoinedOpening())
                        {
                            foreach (var item in opening.JoinedOpening.BottomTrimmerManagers)
                            {
                                searchedVerticalFrameSegment = ((TrimmerStudManager)item).SearchStudManagerByBeamUid(studUid, out isRightStud);
                                if (searchedVerticalFrameSegment != null)
                                {
                                    // Here the manager's CustomTrimmerType is itself handed back
                                    // as the connection, so isRightStud plays no part.
                                    customConnection = item?.CustomTrimmerType;
                                    return searchedVerticalFrameSegment;
                                }
                            }
                        }
                    }
                }
            }
            catch { }
            return searchedVerticalFrameSegment;
        }

        /// <summary>
        /// Mirrors the bottom trimmer search, but an opening's own manager is used only when
        /// HasValidTopTrimmers holds, rather than whenever it is non-null.
        /// </summary>
        public static VerticalFrameSegment SearchTopTrimmerStuds(this TotalFrame frame, string studUid, out CustomConnectionBase customConnection)
        {
            customConnection = null;
            VerticalFrameSegment searchedVerticalFrameSegment = null;
            try
            {
                if (frame != null && frame.HasFrameOpenings())
                {
                    foreach (var opening in frame.FrameOpenings)
                    {
                        if (opening is null)
                            continue;
                        bool isRightStud = false;
                        if (opening.HasValidTopTrimmers())
                        {
                            searchedVerticalFrameSegment = ((TrimmerStudManager)opening.TopTrimmerStudsManager).SearchStudManagerByBeamUid(studUid, out isRightStud);
                            if (searchedVerticalFrameSegment != null)
                            {
                                customConnection = opening?.OpeningSettings?.CustomTopTrimmerType?.GetCustomConnection(isRightStud);
                                return searchedVerticalFrameSegment;
                            }
                        }
                        if (opening.IsJoinedOpening())
                        {
                            foreach (var item in opening.JoinedOpening.TopTrimmerManagers)
                            {
                                searchedVerticalFrameSegment = ((TrimmerStudManager)item).SearchStudManagerByBeamUid(studUid, out isRightStud);
                                if (searchedVerticalFrameSegment != null)
                                {
                                    // The connection comes from the joined manager's
                                    // CustomTopTrimmerType for the side the search reported.
                                    customConnection = item?.CustomTopTrimmerType.GetCustomConnection(isRightStud);
                                    return searchedVerticalFrameSegment;
                                }
                            }
                        }
                    }
                }
            }
            catch { }
            // Returns null when no manager held the uid. An exception raised while building the
            // connection after a match also ends here, with that segment still set.
            return searchedVerticalFrameSegment;
        }
    }
}
