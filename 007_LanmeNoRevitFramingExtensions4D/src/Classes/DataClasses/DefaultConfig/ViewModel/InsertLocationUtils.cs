/*
 * Maps an InsertLocation value to a localized caption, sorts locations into groups, and clears
 * locations that the current tool does not allow. GetCaption picks a resource key from the
 * location, the stud type and the global tool and host-type state. The small predicates group
 * locations into top, bottom, edge, side-face and open/closed sets. IsValid combines those
 * predicates with the steel-tool check. FixOpenClosed runs IsValid over eight insert-location
 * properties of a VerticalHolesInfo and resets each rejected one to None. Results read
 * GLOBAL_STATE and GLOBAL_SETTINGS at call time, so the same value can get a different caption or
 * validity when that state changes.
 */
using System.Text;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.FaceBasedObjects;
using LanmeNo.Revit.FramingExtensions4D.Classes.Mark;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using Ac.Mui;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel
{
    /// <summary>
    /// Stateless extension helpers for InsertLocation; all shared context comes from the global
    /// state objects.
    /// </summary>
    public static class InsertLocationUtils
    {
        /// <summary>
        /// Returns a display caption, looked up through either FramingLocalizationUtils or
        /// Localization depending on the branch. A stud type of DetailsOnStud switches Top, Bottom,
        /// the four edge combinations, OpenFace and ClosedFace to stud-specific keys. The
        /// flange-face cases ignore the stud type and instead depend on host type and steel tool.
        /// </summary>
        public static string GetCaption(this InsertLocation enu, StudType st)
        {
            // Each handled case returns directly; a value with no case falls through to the
            // placeholder string at the end.
            switch (enu)
            {
                // For DetailsOnStud, Top is captioned with the "right" key and Bottom with the
                // "left" key, not with face keys.
                case InsertLocation.Top:
                    {
                        if (st == StudType.DetailsOnStud)
                        {
                            return FramingLocalizationUtils.GetString("globalCaptionDetailsOnStudRight");
                        }
                        else
                        {
                            return FramingLocalizationUtils.GetString("globalCaptionTopFace");
                        }
                    }
                case InsertLocation.Bottom:
                    {
                        if (st == StudType.DetailsOnStud)
                        {
                            return FramingLocalizationUtils.GetString("globalCaptionDetailsOnStudLeft");
                        }
                        else
                        {
                            return FramingLocalizationUtils.GetString("globalCaptionBottomFace");
                        }
                    }
                // Edge cases pick one of four keys. Example: TopAndRearEdge with DetailsOnStud, a
                // wood tool and a WallFrame host gives "globalCaptionStartExteriorEdge". The same
                // location with a floor host gives "globalCaptionStartBottomEdge". The other three
                // edge cases follow the same pattern with their own keys.
                case InsertLocation.TopAndRearEdge:
                    {
                        if (st == StudType.DetailsOnStud)
                        {
                            if (GLOBAL_STATE.IsWoodTool() && GLOBAL_STATE.FRAME_HOST_TYPE == FrameHostType.WallFrame)
                                return Localization.GetString("globalCaptionStartExteriorEdge");
                            else
                                return Localization.GetString("globalCaptionStartBottomEdge");
                        }
                        else
                        {
                            if (GLOBAL_STATE.IsWoodTool() && GLOBAL_STATE.FRAME_HOST_TYPE == FrameHostType.WallFrame)
                                return Localization.GetString("globalCaptionTopFaceExteriorEdge");
                            else
                                return FramingLocalizationUtils.GetString("globalCaptionTopFaceAndRearEdge");
                        }
                    }
                case InsertLocation.TopAndFrontEdge:
                    {
                        if (st == StudType.DetailsOnStud)
                        {
                            if (GLOBAL_STATE.IsWoodTool() && GLOBAL_STATE.FRAME_HOST_TYPE == FrameHostType.WallFrame)
                                return Localization.GetString("globalCaptionStartInteriorEdge");
                            else
                                return Localization.GetString("globalCaptionStartTopEdge");
                        }
                        else
                        {
                            if (GLOBAL_STATE.IsWoodTool() && GLOBAL_STATE.FRAME_HOST_TYPE == FrameHostType.WallFrame)
                                return Localization.GetString("globalCaptionTopFaceInteriorEdge");
                            else
                                return FramingLocalizationUtils.GetString("globalCaptionTopFaceAndFrontEdge");
                        }
                    }
                case InsertLocation.BottomAndRearEdge:
                    {
                        if (st == StudType.DetailsOnStud)
                        {
                            if (GLOBAL_STATE.IsWoodTool() && GLOBAL_STATE.FRAME_HOST_TYPE == FrameHostType.WallFrame)
                                return Localization.GetString("globalCaptionEndExteriorEdge");
                            else
                                return Localization.GetString("globalCaptionEndBottomEdge");
                        }
                        else
                        {
                            if (GLOBAL_STATE.IsWoodTool() && GLOBAL_STATE.FRAME_HOST_TYPE == FrameHostType.WallFrame)
                                return Localization.GetString("globalCaptionBottomFaceExteriorEdge");
                            else
                                return FramingLocalizationUtils.GetString("globalCaptionBottomFaceAndRearEdge");
                        }
                    }
                case InsertLocation.BottomAndFrontEdge:
                    {
                        if (st == StudType.DetailsOnStud)
                        {
                            if (GLOBAL_STATE.IsWoodTool() && GLOBAL_STATE.FRAME_HOST_TYPE == FrameHostType.WallFrame)
                                return Localization.GetString("globalCaptionEndInteriorEdge");
                            else
                                return Localization.GetString("globalCaptionEndTopEdge");
                        }
                        else
                        {
                            if (GLOBAL_STATE.IsWoodTool() && GLOBAL_STATE.FRAME_HOST_TYPE == FrameHostType.WallFrame)
                                return Localization.GetString("globalCaptionBottomFaceInteriorEdge");
                            else
                                return FramingLocalizationUtils.GetString("globalCaptionBottomFaceAndFrontEdge");
                        }

                    }
                // None has one caption regardless of stud type or tool.
                case InsertLocation.None: return Localization.GetString("globalCaptionNone");
                case InsertLocation.OpenFace:
                    {
                        if (st == StudType.DetailsOnStud)
                            return FramingLocalizationUtils.GetString("globalCaptionOpenFaceOfStud");
                        else
                            return Localization.GetString("globalCaptionOpenFace");
                    }
                case InsertLocation.ClosedFace:
                    {
                        if (st == StudType.DetailsOnStud)
                            return FramingLocalizationUtils.GetString("globalCaptionClosedFaceOfStud");
                        else
                            return Localization.GetString("globalCaptionClosedFace");
                    }
                // On a non-wall host the external face is captioned as the top flange (steel) or
                // top face. On a wall frame it is captioned as the external flange (steel) or
                // external face.
                case InsertLocation.ExternalFlangeFace:
                    {
                        if (GLOBAL_STATE.FRAME_HOST_TYPE != FrameHostType.WallFrame)
                        {
                            if (GLOBAL_STATE.IsSteelTool())
                            {
                                return Localization.GetString("globalCaptionTopFlange");
                            }
                            return Localization.GetString("globalCaptionTopFace");
                        }
                        else
                        {
                            if (GLOBAL_STATE.IsSteelTool())
                            {
                                return Localization.GetString("globalCaptionExernalFlange");
                            }
                            return Localization.GetString("globalCaptionExernalFace");
                        }
                    }
                // Mirrors the external case: bottom flange or face off a wall frame, internal
                // flange or face on one.
                case InsertLocation.InternalFlangeFace:
                    {
                        if (GLOBAL_STATE.FRAME_HOST_TYPE != FrameHostType.WallFrame)
                        {
                            if (GLOBAL_STATE.IsSteelTool())
                            {
                                return Localization.GetString("globalCaptionBottomFlange");
                            }
                            return Localization.GetString("globalCaptionBottomFace");
                        }
                        else
                        {
                            if (GLOBAL_STATE.IsSteelTool())
                            {
                                return Localization.GetString("globalCaptionInternalFlange");
                            }
                            return Localization.GetString("globalCaptionInternalFace");
                        }
                    }
            }
            // Reached only for an enum value with no case above; this literal is returned as-is,
            // without localization.
            return "-Transaltion missing-";
        }

        /// <summary>
        /// True for any of the four edge combinations, front or rear, top or bottom.
        /// </summary>
        public static bool IsLocationOnEdge(this InsertLocation insertLocation)
        {
            return IsLocationOnRearEdge(insertLocation) || IsLocationOnFrontEdge(insertLocation);
        }

        /// <summary>
        /// Rear-edge check; kept private, so outside code reaches it only through IsLocationOnEdge.
        /// </summary>
        private static bool IsLocationOnRearEdge(InsertLocation insertLocation)
        {
            return insertLocation == InsertLocation.BottomAndRearEdge || insertLocation == InsertLocation.TopAndRearEdge;
        }

        /// <summary>
        /// Front-edge check for both the top and bottom variants.
        /// </summary>
        public static bool IsLocationOnFrontEdge(this InsertLocation insertLocation)
        {
            return insertLocation == InsertLocation.TopAndFrontEdge || insertLocation == InsertLocation.BottomAndFrontEdge;
        }

        /// <summary>
        /// The two flange-face values count as side faces; captions for them vary with host type.
        /// </summary>
        public static bool IsLocationOnSideFaces(this InsertLocation insertLocation)
        {
            return insertLocation == InsertLocation.ExternalFlangeFace || insertLocation == InsertLocation.InternalFlangeFace;
        }

        /// <summary>
        /// Open and closed faces are grouped because IsValid accepts or rejects both together.
        /// </summary>
        public static bool IsLocationClosedOpenFace(this InsertLocation enu)
        {
            return enu == InsertLocation.OpenFace || enu == InsertLocation.ClosedFace;
        }

        /// <summary>
        /// Any location that starts at the bottom, including both bottom edge variants.
        /// </summary>
        public static bool IsLocationBottom(this InsertLocation enu)
        {
            return enu == InsertLocation.Bottom || enu == InsertLocation.BottomAndFrontEdge || enu == InsertLocation.BottomAndRearEdge;
        }

        /// <summary>
        /// Any location that starts at the top, including both top edge variants.
        /// </summary>
        public static bool IsLocationTop(this InsertLocation enu)
        {
            return enu == InsertLocation.Top || enu == InsertLocation.TopAndFrontEdge || enu == InsertLocation.TopAndRearEdge;
        }

        /// <summary>
        /// Not an extension method, unlike the helpers above. The allowLocationOnEdge flag is
        /// consulted only for non-steel tools, and only when the location is not open/closed and
        /// not a DetailsOnStud side face.
        /// </summary>
        public static bool IsValid(InsertLocation enu, bool allowLocationOnEdge, StudType studType)
        {
            // Steel tools accept open/closed faces, None, side faces, Top and Bottom; every edge
            // combination is rejected here whatever allowLocationOnEdge says.
            if (GLOBAL_STATE.IsSteelTool())
            {
                return IsLocationClosedOpenFace(enu)
                    || enu == InsertLocation.None
                    || IsLocationOnSideFaces(enu)
                    || enu == InsertLocation.Top
                    || enu == InsertLocation.Bottom;
            }
            else
            {
                // Other tools never accept open or closed faces.
                if (IsLocationClosedOpenFace(enu))
                    return false;
                else if (studType == StudType.DetailsOnStud && IsLocationOnSideFaces(enu))
                {
                    // A DetailsOnStud side face is valid on floors; otherwise it is valid only
                    // when the OPEN_ALL_TREE setting is on. Side faces for other stud types fall
                    // through and end up valid.
                    return GLOBAL_STATE.IsFloor() ? true : GLOBAL_SETTINGS.OPEN_ALL_TREE;
                }
                else
                {
                    // Edge combinations are rejected only when the caller disallows them. Top,
                    // Bottom, None and non-stud side faces pass in either case.
                    if (!allowLocationOnEdge)
                    {
                        return IsLocationOnEdge(enu) ? false : true;
                    }
                }
                return true;
            }
        }

        /// <summary>
        /// Clears insert locations that IsValid rejects for the current tool and stud type by
        /// setting them to None. Valid values are left untouched, so running it twice changes
        /// nothing further.
        /// </summary>
        public static void FixOpenClosed(VerticalHolesInfo settings, StudType studType)
        {
            // Any exception from the property accessors or global state is swallowed. Properties
            // already reset before the failure keep their new value, and those after it are left
            // as they were.
            try
            {
                // Always true here, so IsValid never rejects edge locations on this path; only the
                // tool-specific rules apply.
                var allowLocationOnEdge = true;
                // Each property is checked independently in a fixed order; one being invalid does
                // not affect the others.
                if (!IsValid(settings.AdditionalHorInsertLocation, allowLocationOnEdge, studType))
                {
                    settings.AdditionalHorInsertLocation = InsertLocation.None;
                }
                if (!IsValid(settings.BottomInsertLocation, allowLocationOnEdge, studType))
                {
                    settings.BottomInsertLocation = InsertLocation.None;
                }
                if (!IsValid(settings.HeaderInsertLocation, allowLocationOnEdge, studType))
                {
                    settings.HeaderInsertLocation = InsertLocation.None;
                }
                if (!IsValid(settings.TopSupportHeaderInsertLocation, allowLocationOnEdge, studType))
                {
                    settings.TopSupportHeaderInsertLocation = InsertLocation.None;
                }
                if (!IsValid(settings.NoggingInsertLocation, allowLocationOnEdge, studType))
                {
                    settings.NoggingInsertLocation = InsertLocation.None;
                }
                if (!IsValid(settings.SillInsertLocation, allowLocationOnEdge, studType))
                {
                    settings.SillInsertLocation = InsertLocation.None;
                }
                if (!IsValid(settings.TopInsertLocation, allowLocationOnEdge, studType))
                {
                    settings.TopInsertLocation = InsertLocation.None;
                }

                // TopCoverInsertLocation is checked last, with the same rules as the seven above.
                if (!IsValid(settings.TopCoverInsertLocation, allowLocationOnEdge, studType))
                {
                    settings.TopCoverInsertLocation = InsertLocation.None;
                }
            }
            catch { }
        }

    }
}
