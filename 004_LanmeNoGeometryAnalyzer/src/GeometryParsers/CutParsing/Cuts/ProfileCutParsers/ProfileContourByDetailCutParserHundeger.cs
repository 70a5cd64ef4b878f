/*
 * Turns a detail family instance into a profile-arch cut description for a beam. Calculate first
 * checks that the cut's cutting element is a family instance whose detail command name is "profile
 * contour". It then hands that instance to CreateProfileContourByDetail. That method takes the
 * instance's connector location and length direction, uses the beam's BP to find a plane and a
 * position for that direction, and fills the result from the instance's CNC parameters. The static
 * helpers do the same name check over a list of elements and keep one instance per location point.
 * Failures produce an empty list or null rather than an exception.
 */
using Autodesk.Revit.DB;
using LanmeNo.ElementUtils;
using LanmeNo.ElementExtentions;
using LanmeNo.Geometry.Extensions;
using LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes;
using System;
using System.Collections.Generic;
using System.Linq;
using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;
using LanmeNo.Geometry;
using LanmeNo.GeometryAnalyzer.Models;
using LanmeNo.GeometryAnalyzer.GeometryParsers.Cuts;
using LanmeNo.GeometryAnalyzer.Enums;

namespace LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.Cuts.ProfileCutParsers
{
    public class ProfileContourByDetailCutParserHundeger : ICutParser
    {
        /// <summary>
        /// Returns a list with zero or one cut, and an empty list whenever anything throws.
        /// </summary>
        public List<ICut> Calculate(IParsedElement beam, CutInfo cut)
        {
            try
            {
                var cuts = new List<ICut>();
                // The "as" cast yields null for elements that are not family instances, and
                // IsProfileContourByDetail returns false for null, so such elements give no cut.
                if (cut.CuttingElement != null && IsProfileContourByDetail(cut.CuttingElement as FamilyInstance))
                {
                    var cutProfileContourByDetail = CreateProfileContourByDetail(beam, cut.CuttingElement as FamilyInstance,
                            cut.Position == CutPosition.Left ? VectorDirection.Left : VectorDirection.Right);
                    if (cutProfileContourByDetail != null) { cuts.Add(cutProfileContourByDetail); }
                }
                return cuts;
            }
            catch
            {

            }

            // Reached only when an exception was swallowed above.
            return new List<ICut>();
        }

        /// <summary>
        /// Returns null unless every stage succeeds in order: a connector location point, a plane
        /// found for the detail's length direction, a position other than None, a positive arch
        /// count and a non-blank start arch. The numeric parameters are read only after those
        /// checks pass.
        /// </summary>
        public ProfileArchCotour CreateProfileContourByDetail(IParsedElement beamM, FamilyInstance profileContourElement,
            VectorDirection orientation)
        {
            try
            {
                if (beamM != null && profileContourElement != null)
                {
                    var profileContourPoint = CutsByDetailsHelperUtils.GetLocationPointByConnector(profileContourElement);
                    if (profileContourPoint != null)
                    {
                        var lengthDir = CutsByDetailsHelperUtils.GetDetailLengthDirection(profileContourElement);

                        // The plane found from the length direction is kept and used at the end as
                        // the reference for DistanceFromReferenceSide.
                        var side = beamM.BP.FindPlaneByNormal(lengthDir, false);
                        if (side != null)
                        {
                            var position = beamM.BP.FindPositionByNormal(lengthDir);
                            if (position != CutPosition.None)
                            {
                                var cutProfileContour = new ProfileArchCotour();
                                cutProfileContour.Orientation = orientation;

                                cutProfileContour.InsertionPoint = profileContourPoint;
                                cutProfileContour.DistanceFromStart1 = CutParsingHelperUtils.DistanceFromStart(profileContourPoint,
                                    beamM.BP.StartPlaneForDistance);
                                cutProfileContour.Position = position;

                                // A missing or unreadable arch count defaults to -1, so the check
                                // below rejects it the same way as zero.
                                cutProfileContour.NumberArches = ParameterUtilsAc.GetParameterValueAsInteger(
                                    ParameterUtilsAc.GetParameter_InstanceOrType(profileContourElement, "CNC Number arches"), -1);
                                if (cutProfileContour.NumberArches > 0)
                                {
                                    // The empty-string default makes a missing start arch fail the
                                    // blank check and end creation with null.
                                    cutProfileContour.StartArch = ParameterUtilsAc.GetParameterValueAsStringNotNullable(
                                    ParameterUtilsAc.GetParameter_InstanceOrType(profileContourElement, "CNC Start arch"), "");
                                    if (!string.IsNullOrWhiteSpace(cutProfileContour.StartArch))
                                    {
                                        cutProfileContour.BeginHeel = ParameterUtilsAc.GetParameterValueAsDoubleNotNullable(
                                        ParameterUtilsAc.GetParameter_InstanceOrType(profileContourElement, "CNC Begin heel"));
                                        cutProfileContour.EndHeel = ParameterUtilsAc.GetParameterValueAsDoubleNotNullable(
                                            ParameterUtilsAc.GetParameter_InstanceOrType(profileContourElement, "CNC End heel"));
                                        cutProfileContour.StartingDepth = ParameterUtilsAc.GetParameterValueAsDoubleNotNullable(
                                            ParameterUtilsAc.GetParameter_InstanceOrType(profileContourElement, "CNC Starting depth"));
                                        cutProfileContour.EndDepth = ParameterUtilsAc.GetParameterValueAsDoubleNotNullable(
                                            ParameterUtilsAc.GetParameter_InstanceOrType(profileContourElement, "CNC End depth"));
                                        cutProfileContour.ContourLegth = ParameterUtilsAc.GetParameterValueAsDoubleNotNullable(
                                            ParameterUtilsAc.GetParameter_InstanceOrType(profileContourElement, "CNC Contour length"));
                                        // If the contour length reads as zero, a second parameter
                                        // named "CNC Countour length" is read instead. For
                                        // example, an element that only carries the second name
                                        // gives 0 from the first read and its real value from the
                                        // second.
                                        if (LanmeNo.Utilities.DoubleUtilities.IsDoublesEqual(cutProfileContour.ContourLegth, 0))
                                        {
                                            cutProfileContour.ContourLegth = ParameterUtilsAc.GetParameterValueAsDoubleNotNullable(
                                            ParameterUtilsAc.GetParameter_InstanceOrType(profileContourElement, "CNC Countour length"));
                                        }
                                        cutProfileContour.MiddleStep = ParameterUtilsAc.GetParameterValueAsDoubleNotNullable(
                                            ParameterUtilsAc.GetParameter_InstanceOrType(profileContourElement, "CNC Middle step"));
                                        cutProfileContour.Pitch = ParameterUtilsAc.GetParameterValueAsDoubleNotNullable(
                                            ParameterUtilsAc.GetParameter_InstanceOrType(profileContourElement, "CNC pitch"));
                                        cutProfileContour.OffsetDepth = ParameterUtilsAc.GetParameterValueAsDoubleNotNullable(
                                        ParameterUtilsAc.GetParameter_InstanceOrType(profileContourElement, "CNC Offset depth"));
                                        // Measured from the connector point to the plane chosen by
                                        // the length direction, not to a fixed beam side.
                                        cutProfileContour.DistanceFromReferenceSide = profileContourPoint.DistanceTo(side);

                                        return cutProfileContour;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // The error is traced and null is returned, which makes Calculate return an empty
                // list.
                System.Diagnostics.Trace.TraceError("Profile contour by detail could not be created: " + ex);
            }
            return null;
        }

        #region Static methods

        /// <summary>
        /// Keeps every profile-contour instance except those whose location point matches, within
        /// 0.0001, the point of one already kept, so the first instance at each point wins. Null or
        /// empty input gives an empty list. Each new element is compared against every kept one.
        /// </summary>
        public static List<FamilyInstance> FindProfileContourByDetails(List<Element> elements)
        {
            var profileContour = new List<FamilyInstance>();
            if (!LanmeNo.Utilities.CollectionUtils.IsNullOrEmptyIList(elements))
            {
                foreach (var e in elements)
                {
                    if (IsProfileContourByDetail(e as FamilyInstance))
                    {
                        // The match is by location point only, so two different instances placed
                        // at the same point count as one.
                        if (!profileContour.Any(c => c.GetLocationPointPoint().IsTwoPointsEqualByDoubleComparison(e.GetLocationPointPoint(), 0.0001)))
                        {
                            profileContour.Add(e as FamilyInstance);
                        }
                    }
                }
            }
            return profileContour;
        }

        /// <summary>
        /// The detail command name is lower-cased before comparison, so "Profile Contour" also
        /// matches. A null instance, or any exception while reading the name, gives false.
        /// </summary>
        public static bool IsProfileContourByDetail(FamilyInstance e)
        {
            try
            {
                if (e != null)
                {
                    var archTypes = new List<string>() { "profile contour" };
                    return archTypes.Any(c => c == e.GetDetailCommandName().ToLower());
                }
            }
            catch
            {

            }
            return false;
        }
        #endregion
    }
}
