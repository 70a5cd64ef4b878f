/*
 * Collects the opening profiles of one layer of a framing host. A layer whose configured type
 * counts as sheathing is read from geometry: its part's front face supplies inner loops and
 * virtual door loops. Any other layer goes through its frames. Each frame's openings are refreshed
 * against the host through OpeningUpdater, which rewrites frame.FrameOpenings, and each opening
 * profile is then offset in place and collected. Each inner list stands for one opening. Failures
 * are swallowed, so the result may be empty or partial.
 */
using System.Collections.Generic;
using System.Linq;
using LanmeNo.Geometry.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.Assembly.CreateUpdate.Parts;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update;
using LanmeNo.Revit.FramingExtensions4D.Classes.Profile;
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
using Autodesk.Revit.DB;
using Tallenex.Revit.Framing4D.UI.ViewModels.FrameHostTypes;
using LanmeNo.Geometry;
using LanmeNo.GeometryAnalyzer.Analyzers;
using LanmeNo.ElementUtils;
using LanmeNo.ElementUtils.PartUtilities;
using LanmeNo.CompoundStructureExtensions.Classes;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Analysis.OpeningsInLayerProfile
{
    public class OpeningInLayerCalculator
    {
        /// <summary>
        /// Both fields are set once by the constructor and are shared by the sheathing path and the
        /// frame path.
        /// </summary>
        private readonly FramingHost _frameHost;
        private readonly CompoundStructureLayerInfo _layer;

        public OpeningInLayerCalculator(FramingHost frameHost, CompoundStructureLayerInfo layer)
        {
            _layer = layer;
            _frameHost = frameHost;
        }

        /// <summary>
        /// Any exception here returns whatever profiles held, which is the empty list unless a
        /// branch finished assigning.
        /// </summary>
        public List<List<ProfileCurveModel>> CalculateOffsetedProfiles()
        {
            List<List<ProfileCurveModel>> profiles = new List<List<ProfileCurveModel>>();

            try
            {
                if (IsSheathing())
                {
                    // Only the first layer part is used, and it is resolved to its most-parent
                    // part. When either step yields nothing, the result stays empty.
                    var layerParts = AssemblyPartsByConfigUtilities.GetLayerParts(_frameHost, new() { _layer },
                        PartUtilities.GetAllParts(_frameHost.ParentHost), _frameHost.Fv.BottomToTop);
                    if (layerParts.Any())
                    {
                        var mostParentPart = PartUtilities.GetPartsMostParentPart(layerParts.First());
                        if (mostParentPart != null)
                        {
                            profiles = GetLoopsOfPart(mostParentPart);
                        }
                    }
                }
                else
                {
                    profiles = Process();
                }
            }
            catch
            {
            }

            return profiles;
        }

        /// <summary>
        /// The layer type comes from the host type's configuration. A layer that is not found in
        /// the configuration falls back to FrameLayerType.INVALID before the sheathing test.
        /// </summary>
        private bool IsSheathing()
        {
            var info = HostObjectAttrbutesAndLayerInfo.GetHostObjectLinkInfoUpdatedLightweightVersion(
                _frameHost.ParentHost.GetHostObjectType(), null);
            var layerTypeIncofig = info.FindInConfig(_frameHost.Document, _layer);
            var layerType = layerTypeIncofig?.FramingLayerType ?? FrameLayerType.INVALID;
            return layerType.IsSheathing();
        }

        private List<List<ProfileCurveModel>> GetLoopsOfPart(Part parentLayerPart)
        {
            List<List<ProfileCurveModel>> profiles = new List<List<ProfileCurveModel>>();
            try
            {
                // The front face is chosen with the host normal. Its profile, in
                // LeftToRight/BottomToTop terms, is used only to derive the virtual door loops.
                var partBigProfile = parentLayerPart.GetFacesAll(out var t);
                var face = PartUtilities.GetPartFrontFace(partBigProfile, t, _frameHost.Fv.Normal);
                var frontFaceProfile = ProfileCurveUtils.GetFaceProfileModel(face, _frameHost.Fv.LeftToRight,
                    _frameHost.Fv.BottomToTop);
                var innerLinesOfFace = BaseProfileManager.CalculateInnerLoopsFromFace(face);
                var virturalDoors =
                    ProfileCurveUtils.CalculateDoorVirtualClosedLoops(frontFaceProfile, _frameHost.Fv.BottomToTop,
                        true);
                // Each loop becomes its own single-element list, matching Process, where each
                // inner list is one opening.
                innerLinesOfFace.ForEach(innerLoop =>
                {
                    profiles.Add([
                        BaseProfileManager.GetProfileCurveModel(CurveArrayUtils.GetCurveArray(innerLoop),
                            _frameHost.Fv.LeftToRight, _frameHost.Fv.BottomToTop, true)
                    ]);
                });
                virturalDoors.ForEach(innerLoop =>
                {
                    profiles.Add([
                        BaseProfileManager.GetProfileCurveModel(CurveArrayUtils.GetCurveArray(innerLoop),
                            _frameHost.Fv.LeftToRight, _frameHost.Fv.BottomToTop, true)
                    ]);
                });
            }
            catch
            {
                // Any failure clears the list, so a half-built set of loops is never returned.
                profiles.Clear();
            }

            return profiles;
        }

        /// <summary>
        /// Each frame is handled on its own, and errors are caught per frame and per opening, so
        /// one bad frame or opening does not stop the rest.
        /// </summary>
        private List<List<ProfileCurveModel>> Process()
        {
            List<List<ProfileCurveModel>> profiles = new List<List<ProfileCurveModel>>();

            var frames = _layer.GetFramesInLayer(_frameHost);
            foreach (var frame in frames)
            {
                try
                {
                    var wfm = new WallFramingManager(_frameHost, _layer, frame.DefaultFrameInfo, frame);

                    // Compares the host's current openings with the frame's stored ones. Fixed and
                    // new openings become the frame's openings; the remaining openings are not
                    // kept.
                    OpeningUpdater.GetOpeningChanges(wfm.FrameHostOpenings.ToList(), wfm.Frame.FrameOpenings,
                        out var remainingOpenings,
                        out var newOpenings,
                        out var fixedOpenings,
                        _frameHost.Document,
                        _frameHost,
                        frame,
                        wfm.FrameHostProfile.ProfilePlane);
                    fixedOpenings.AddRange(newOpenings);
                    // This changes the frame object itself, not a copy made for this calculation.
                    frame.FrameOpenings = fixedOpenings;
                    foreach (var o in frame.FrameOpenings)
                    {
                        OpeningUpdater.RefreshOpeningInfo(o, _frameHost.Document, frame, wfm);
                    }
                }
                catch
                {
                }


                // The offset step runs even when the refresh above failed, using whatever openings
                // the frame already had.
                try
                {
                    // Offset the opening
                    foreach (var openingProfile in frame.FrameOpenings)
                    {
                        try
                        {
                            List<ProfileCurveModel> openingProfiles = new();
                            foreach (var opening in openingProfile.GetSingleFrameOpenings(false))
                            {
                                if (opening.OpeningInfo.ProfileOfOpening != null)
                                {
                                    // The offset is applied to ProfileOfOpening itself, and that
                                    // same object is added to the result right after.
                                    ProfileCurveModelOffseter.OffsetProfileCurveModel(
                                        opening.OpeningInfo.ProfileOfOpening,
                                        opening.GetOffsetInfoWithRecalculations(),
                                        frame.CommonWallFrameInfo.FrameV
                                    );
                                    openingProfiles.Add(opening.OpeningInfo.ProfileOfOpening);
                                }
                            }

                            // Openings that have no profile add no empty list.
                            if (openingProfiles.Any())
                            {
                                profiles.Add(openingProfiles);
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
            }

            return profiles;
        }
    }
}
