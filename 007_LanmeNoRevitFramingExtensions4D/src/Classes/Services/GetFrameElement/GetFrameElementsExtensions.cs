/*
 * Collects the Revit FamilyInstance beams of a TotalFrame by StudType, and builds predicates that
 * tell whether a beam uid still belongs to part of a frame. GetBeams walks the requested types in
 * list order and sends each one to a frame-level getter or to a getter called once per opening.
 * Results for all types are appended to one list, so repeated or overlapping types can add the
 * same beam more than once. FrameBeamsOptions decides whether additional studs, support studs,
 * vertical blocks and copied frame elements are folded into broader types, and VerticalStud
 * reaches those through a recursive call. A failure inside one type is swallowed, so the other
 * types still contribute.
 */
using Autodesk.Revit.DB;
using LanmeNo.Wpf.Extensions.EventsHandlers.WeakAction;
using LanmeNo.ElementUtils;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using LanmeNo.Revit.FramingExtensions4D.Classes.Mark;
using LanmeNo.Revit.FramingExtensions4D.Classes.Services.Search;
using System.Collections.Generic;
using System.Linq;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices.Mark;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Services.GetFrameElement
{
    public static class GetFrameElementsExtensions
    {
        /// <summary>
        /// Returns beams for every type in studTypes, in that order; an empty list gives an empty
        /// result, and null options fall back to FrameBeamsOptions.GetDefaultOptions().
        /// </summary>
        public static List<FamilyInstance> GetBeams(this TotalFrame frame, Document doc, List<StudType> studTypes, FrameBeamsOptions options = null)
        {
            if (options == null)
            {
                options = FrameBeamsOptions.GetDefaultOptions();
            }

            var ret = new List<FamilyInstance>();

            // The outer catch handles failures in the loop itself: a null studTypes throws at the
            // foreach and the method returns an empty list.
            try
            {
                foreach (var type in studTypes)
                {
                    // If a getter throws, the current type stops partway, beams it already added
                    // stay in ret, and the loop moves on to the next type.
                    try
                    {
                        switch (type)
                        {
                            case StudType.BottomCripleStud:
                                // A null FrameOpenings throws here and is caught by the per-type
                                // catch, so this type then adds nothing; the same holds for every
                                // per-opening case below.
                                foreach (var opening in frame.FrameOpenings)
                                {
                                    ret.AddRange(opening.GetBottomCrippleBeams(doc));
                                }
                                break;

                            case StudType.BottomStud:
                                ret.AddRange(frame.GetAllBottomPlateBeams(doc));
                                break;

                            case StudType.BottomPad:
                                ret.AddRange(frame.GetAllBottomPadBeams(doc));
                                break;

                            case StudType.BottomTrimmerStud:
                                foreach (var opening in frame.FrameOpenings)
                                {
                                    ret.AddRange(opening.GetBottomTrimerBeams(doc));
                                }
                                break;

                            case StudType.BracingStud:
                                ret.AddRange(frame.GetBracingBeams(doc));
                                break;

                            case StudType.BracingGroupStud:
                                ret.AddRange(frame.GetBracingGroupBeams(doc));
                                break;

                            case StudType.HeaderStud:
                                foreach (var opening in frame.FrameOpenings)
                                {
                                    ret.AddRange(opening.GetHeaderBeams(doc));
                                }
                                break;

                            case StudType.TopSupportHeaderStud:
                                foreach (var opening in frame.FrameOpenings)
                                {
                                    ret.AddRange(opening.GetTopSupportHeaderBeams(doc));
                                }

                                // Top support headers also come from noggings, and each manager's
                                // two arrays are tested separately: Array1 decides for Noggings
                                // and Array2 for Noggings2.
                                var noggingsManagers=frame.GetNoggingManagers();

                                foreach (var nm in noggingsManagers)
                                {
                                    // The null-conditional chain hands the check a null setting
                                    // when the manager or its settings are missing.
                                    if (FrameMarker.IsNoggingConsideredAsTopSupport(nm,nm?.Settings?.Settings?.Array1))
                                    {
                                        ret.AddRange(FrameMarker.GetTopSupportsFromNoggings(nm.Noggings,doc));
                                    }

                                    if (FrameMarker.IsNoggingConsideredAsTopSupport(nm,nm?.Settings?.Settings?.Array2))
                                    {
                                        ret.AddRange(FrameMarker.GetTopSupportsFromNoggings(nm.Noggings2,doc));
                                    }
                                }

                                break;

                            case StudType.HeaderFrameBottom:
                                // An exception from any header frame ends this case but keeps the
                                // beams gathered from earlier openings; openings with no
                                // HeaderFrame are skipped.
                                try
                                {
                                    foreach (var opening in frame.FrameOpenings)
                                    {
                                        if (opening.HeaderFrame != null)
                                        {
                                            ret.AddRange(opening.HeaderFrame.GetAllBeams(doc));
                                        }
                                    }
                                }
                                catch
                                {
                                }
                                break;

                            case StudType.SillFrameBottom:
                                // Same pattern as the header frames, using each opening's
                                // SillFrame.
                                try
                                {
                                    foreach (var opening in frame.FrameOpenings)
                                    {
                                        if (opening.SillFrame != null)
                                        {
                                            ret.AddRange(opening.SillFrame.GetAllBeams(doc));
                                        }
                                    }
                                }
                                catch
                                {
                                }
                                break;

                            case StudType.KingStud:
                                foreach (var opening in frame.FrameOpenings)
                                {
                                    ret.AddRange(opening.GetKingBeams(doc));
                                }
                                break;

                            case StudType.NoggingStud:
                                ret.AddRange(frame.GetHorizontalNoggingBeams(doc));
                                break;

                            // Uses the same getter as NoggingStud, so asking for both types adds
                            // the horizontal nogging beams twice.
                            case StudType.NoggingStud2:
                                ret.AddRange(frame.GetHorizontalNoggingBeams(doc));
                                break;

                            case StudType.VerticalNoggingStud:
                                ret.AddRange(frame.GetVerticalNoggingBeams(doc));
                                break;



                            case StudType.VerticalFreeNoggingStud:
                                ret.AddRange(frame.GetVerticalFreeNoggingBeams(doc));
                                break;

                            case StudType.RidgeStud:
                                // RidgeType.Any asks for ridges of every kind; the frame is passed
                                // as both the receiver and the argument.
                                ret.AddRange(frame.GetAllRidgeBeams(doc, frame, RidgeType.Any));
                                break;

                            case StudType.SillStud:
                                foreach (var opening in frame.FrameOpenings)
                                {
                                    ret.AddRange(opening.GetSillBeams(doc));
                                }
                                break;

                            case StudType.TJoinStud:
                                ret.AddRange(frame.GetTJoinBeams(doc));
                                break;

                            case StudType.TopCrippleStud:
                                foreach (var opening in frame.FrameOpenings)
                                {
                                    ret.AddRange(opening.GetTopCrippleBeams(doc));
                                }
                                break;

                            case StudType.TopStud:
                                ret.AddRange(frame.GetAllTopPlateBeams(doc));
                                break;

                            case StudType.TopCover:
                                ret.AddRange(frame.GetAllTopCoverBeams(doc));
                                break;

                            case StudType.TopTrimmerStud:
                                foreach (var opening in frame.FrameOpenings)
                                {
                                    ret.AddRange(opening.GetTopTrimerBeams(doc));
                                }
                                break;

                            case StudType.TrimmerStud:
                                foreach (var opening in frame.FrameOpenings)
                                {
                                    ret.AddRange(opening.GetTrimerBeams(doc));
                                }
                                break;

                            case StudType.VerticalStud:


                                // Base studs come first; the flags below can add more elements
                                // under the VerticalStud type.
                                ret.AddRange(TotalFrameGetElementsExtensions.GetStudBeams(frame, doc));

                                if (options.GetAdditionalStudsAsStuds)
                                {
                                    // The recursive call reuses the same options, so every flag
                                    // check in the VerAdditionalElementStud case applies. For
                                    // example, with GetAdditionalStudsAsStuds,
                                    // GetCopiedFrameStudsAsStuds and
                                    // GetVerticalBlocksAsAdditionalStuds all true, the result also
                                    // holds additional vertical beams and copied
                                    // AdditionalVerticalBlock beams. Errors in the recursive call
                                    // are swallowed there, and it returns what it has collected.
                                    ret.AddRange(GetBeams(frame, doc, new List<StudType> { StudType.VerAdditionalElementStud }, options));
                                }

                                if (options.GetCopiedFrameStudsAsStuds)
                                {
                                    // Copied elements are fetched only when both
                                    // ExternalAdditionalFrameElements and its CopiedFrameElements
                                    // exist; type is VerticalStud here, so only copied studs of
                                    // that type are added.
                                    if (frame.ExternalAdditionalFrameElements?.CopiedFrameElements != null)
                                    {
                                        ret.AddRange(frame.ExternalAdditionalFrameElements.CopiedFrameElements.GetAllBeams(doc, type));
                                    }
                                }


                                break;

                            case StudType.WallEndStud:
                                ret.AddRange(frame.GetWallEndBeams(doc));
                                break;

                            case StudType.WallStartSegmentStud:
                                ret.AddRange(frame.GetWallStartSegmentBeams(doc));
                                break;

                            case StudType.WallEndSegmentStud:
                                ret.AddRange(frame.GetWallEndSegmentBeams(doc));
                                break;

                            case StudType.HorAdditionalElementStud:
                                ret.AddRange(frame.GetAdditionalHorizontalBeams(doc, frame));
                                break;

                            case StudType.VerAdditionalElementStud:
                                // GetVerticalBlocksAsAdditionalStuds is passed to the getter and
                                // also controls the copied-block fetch further down.
                                ret.AddRange(frame.GetAdditionalVerticalBeams(doc, frame,options.GetVerticalBlocksAsAdditionalStuds));
                                
                                // Support studs are folded into additional studs only when this
                                // flag is set, and their copied counterparts are added only if
                                // copied elements are also enabled.
                                if (options.GetVerticalAdditionalSupportStudsAsAdditionalStuds)
                                {
                                    ret.AddRange(frame.GetAdditionalVerticalSupportBeams(doc, frame));
                                    if (options.GetCopiedFrameStudsAsStuds)
                                    {
                                        if (frame.ExternalAdditionalFrameElements?.CopiedFrameElements != null)
                                        {
                                            ret.AddRange(frame.ExternalAdditionalFrameElements.CopiedFrameElements.GetAllBeams(doc, StudType.VerAdditionalElementSupportStud));
                                        }
                                    }
                                }

                                // Copied vertical blocks need both flags. If blocks are enabled
                                // but copies are not, only the frame's own blocks come from the
                                // getter call above.
                                if (options.GetCopiedFrameStudsAsStuds
                                    && options.GetVerticalBlocksAsAdditionalStuds)
                                {
                                    if (frame.ExternalAdditionalFrameElements?.CopiedFrameElements != null)
                                    {
                                        ret.AddRange(frame.ExternalAdditionalFrameElements.CopiedFrameElements.GetAllBeams(doc,StudType.AdditionalVerticalBlock));
                                    }
                                }
                                break;

                            case StudType.AdditionalVerticalBlock:
                                // Asked for directly, blocks come only from the frame's own
                                // getter; copied blocks are added only through the
                                // VerAdditionalElementStud case.
                                ret.AddRange(frame.GetAdditionalVerticalBlockBeams(doc, frame));
                                break;

                            case StudType.VerAdditionalElementSupportStud:
                                ret.AddRange(frame.GetAdditionalVerticalSupportBeams(doc, frame));
                                break;
                        }
                    }
                    catch
                    {
                    }
                }
            }
            catch
            {
            }

            // Holds whatever was collected before any swallowed failure, never null.
            return ret;
        }

        /// <summary>
        /// Builds a predicate that tells whether a beam uid still maps to a segment, nogging or
        /// stud of the frame. Only top and bottom plates, top and bottom pads, vertical free
        /// noggings and vertical studs are covered; any other type gets null, not a predicate.
        /// Every lambda uses frame?., so a null frame makes the predicate return false instead of
        /// throwing.
        /// </summary>
        public static WeakFunc<string, bool> GetBeamExistInFramePredicate(this TotalFrame frame, StudType studType)
        {
            switch (studType)
            {
                case StudType.TopStud:
                    return new WeakFunc<string, bool>(guid => frame?.FindTopProfileSegmentByBeamUid(guid) != null, true);

                case StudType.TopCover:
                    return new WeakFunc<string, bool>(guid => frame?.FindTopPadSegmentByBeamUid(guid) != null, true);

                case StudType.BottomStud:
                    return new WeakFunc<string, bool>(guid => frame?.FindBottomProfileSegmentByBeamUid(guid) != null, true);

                case StudType.BottomPad:
                    return new WeakFunc<string, bool>(guid => frame?.FindBottomPadSegmentByBeamUid(guid) != null, true);

                case StudType.VerticalFreeNoggingStud:
                    // True when any nogging in either Noggings or Noggings2 has a profile curve
                    // holding the uid; a missing manager, list, nogging or curve counts as false.
                    return new WeakFunc<string, bool>(guid => (frame?.VerticalFreeNoggingManager?.Noggings?.Any(x =>
                                                                   x?.ProfileCurve?.IsBeamPresent(guid) == true) ==
                                                               true) ||
                                                              frame?.VerticalFreeNoggingManager?.Noggings2?.Any(x =>
                                                                  x?.ProfileCurve?.IsBeamPresent(guid) == true) ==
                                                              true, true);

                case StudType.VerticalStud:
                    // Lookup is delegated to SearchVerticalStud; any non-null match counts as
                    // present.
                    return new WeakFunc<string, bool>(guid => frame?.SearchVerticalStud(guid) != null, true);

                default:
                    return null;
            }
        }

        /// <summary>
        /// Covers every segment of one nogging manager instead of a frame part chosen by StudType.
        /// </summary>
        public static WeakFunc<string, bool> GetBeamExistInFramePredicate(NoggingsManager nm)
        {
            // A null manager gives a null predicate rather than one that always answers false.
            if (nm == null)
            {
                return null;
            }

            // GetAllSegments runs again on each call, so segments added to the manager after the
            // predicate is built are still checked.
            return new WeakFunc<string, bool>(guid =>
                nm.GetAllSegments().Any(x => x?.ProfileCurve?.IsBeamPresent(guid) == true), true);
        }
    }
}
