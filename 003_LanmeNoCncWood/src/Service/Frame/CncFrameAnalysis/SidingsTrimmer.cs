/*
 * Computes CNC cut curves for the siding layers of a parsed frame, both along the panel's outer
 * edges and around each opening. Trim selects the frame's real siding layers. For each one,
 * TrimSidings builds a single SidingTrimming: TrimSides merges the per-profile edge results into
 * one curve set per side, and TrimOpenings supplies one SidingTrimming per opening profile for its
 * Openings list. TrimProfiles moves every profile edge by that side's CutLineSideOffset. Trim then
 * lengthens each curve by the start and end offsets and projects it onto the layer's
 * ExternalFromCoreP plane. Results are written into the layers themselves, so the same IParsedHost
 * instance is returned.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LanmeNo.CollectionExtensions;
using LanmeNo.CncWood.Service.Frame.LayeredFrame.Parsed;
using LanmeNo.ElementExtentions;
using LanmeNo.Geometry.DataClasses;
using LanmeNo.Geometry.Extensions;
using LanmeNo.GeometryAnalyzer.ValueObjects;
using LanmeNo.Revit.FramingExtensions4D.Classes.CNC.ExportConfig;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using LanmeNo.Revit.FramingExtensions4D.Classes.Profile;
using LanmeNo.Utilities;
using Autodesk.Revit.DB;

namespace LanmeNo.CncWood.Service.Frame.CncFrameAnalysis
{
    public class SidingsTrimmer
    {
        private readonly DocumentContainer _docH;


        public SidingsTrimmer(DocumentContainer docH)
        {
            _docH = docH;
        }

        public IParsedHost Trim(IParsedHost parsedFrame)
        {
            // If no config item in the siding settings has Perform set, nothing is trimmed and the
            // frame is returned unchanged. Otherwise Trim checks each side's own Perform flag
            // again.
            if (!parsedFrame.Frame.FrameAnalyzerConfig.AdvancedConfig.SidingTrimmingSettings.ConfigItems.Any(x => x.Perform))
                return parsedFrame;

            // Virtual layers from the compound structure info are skipped, and only layers whose
            // first layer reports siding qualify. Of those, only the ones that also implement
            // IParsedSidingLayer are trimmed.
            var parsedLayers = parsedFrame.ParsedLayers.FindAll(layer => !layer.IsVirtualByCompoundLayerStructureInfo && layer.FirstLayer().IsSidingLayer());
            if (parsedLayers.IsNotEmpty())
            {
                foreach (var layer in parsedLayers)
                {
                    if (layer is not IParsedSidingLayer parsedSidingLayer)
                        continue;

                    TrimSidings(parsedFrame, parsedSidingLayer);
                }
            }

            return parsedFrame;
        }

        private void TrimSidings(IParsedHost parsedFrame, IParsedSidingLayer sidingsLayer)
        {
            // Sides are computed first and the openings are attached to that result, so the layer
            // receives SidingTrimming only when both steps succeed. Any exception is passed on to the
            // caller.
            try
            {
                SidingTrimmingConfig sidingTrimmingConfig = parsedFrame.Frame.FrameAnalyzerConfig.AdvancedConfig.SidingTrimmingSettings;

                var sidingTrimming = TrimSides(parsedFrame, sidingTrimmingConfig, sidingsLayer);

                sidingTrimming.Openings = TrimOpenings(parsedFrame, sidingTrimmingConfig, sidingsLayer);

                sidingsLayer.SidingTrimming = sidingTrimming;
            }
            catch (Exception e)
            {
                throw;
            }
        }

        private SidingTrimming TrimSides(IParsedHost parsedFrame, SidingTrimmingConfig sidingTrimmingConfig, IParsedSidingLayer sidingsLayer)
        {
            var trimTopConfig = sidingTrimmingConfig.GetConfig(SidingTrimmingType.Top);
            var trimBottomConfig = sidingTrimmingConfig.GetConfig(SidingTrimmingType.Bottom);
            var trimLeftConfig = sidingTrimmingConfig.GetConfig(SidingTrimmingType.Left);
            var trimRightConfig = sidingTrimmingConfig.GetConfig(SidingTrimmingType.Right);

            // Each profile returned here produces its own SidingTrimming, and those results are
            // merged per side below.
            var profiles = sidingsLayer.GetSidingsTrimWithOffsetProfiles();

            var sidingTrimming = TrimProfiles(sidingsLayer, parsedFrame, profiles, trimBottomConfig, trimTopConfig, trimLeftConfig, trimRightConfig);

            var topCurves = new List<Curve>();
            var rightCurves = new List<Curve>();
            var bottomCurves = new List<Curve>();
            var leftCurves = new List<Curve>();
            // The list named topCurves collects each profile's Left curves and feeds the Left
            // result, while leftCurves collects the Top curves and feeds Top. Each side therefore
            // still ends up with its own curves.
            foreach (var sidingTrimming1 in sidingTrimming)
            {
                topCurves.AddRange(sidingTrimming1.Left.Curves);
                rightCurves.AddRange(sidingTrimming1.Right.Curves);
                bottomCurves.AddRange(sidingTrimming1.Bottom.Curves);
                leftCurves.AddRange(sidingTrimming1.Top.Curves);
            }


            // Each merged side carries its config, the layer's external plane and the layer
            // thickness as the cut depth. Openings stays null here until TrimSidings assigns it.
            return new SidingTrimming()
            {
                Left = new SidingTrimmingCurves(trimLeftConfig, topCurves, sidingsLayer.ExternalFromCoreP, sidingsLayer.GetThickness()),
                Right = new SidingTrimmingCurves(trimRightConfig, rightCurves, sidingsLayer.ExternalFromCoreP, sidingsLayer.GetThickness()),
                Bottom = new SidingTrimmingCurves(trimBottomConfig, bottomCurves, sidingsLayer.ExternalFromCoreP, sidingsLayer.GetThickness()),
                Top = new SidingTrimmingCurves(trimTopConfig, leftCurves, sidingsLayer.ExternalFromCoreP, sidingsLayer.GetThickness())
            };
        }

        private List<SidingTrimming> TrimOpenings(IParsedHost parsedFrame, SidingTrimmingConfig sidingTrimmingConfig, IParsedSidingLayer sidingsLayer)
        {
            // A layer without opening profiles gets an empty list rather than null, so Openings is
            // never null once TrimSidings assigns it.
            if (!sidingsLayer.GetOffsettedOpeningsProfiles().Any())
                return new List<SidingTrimming>();

            var trimTopConfig = sidingTrimmingConfig.GetConfig(SidingTrimmingType.OpeningTop);
            var trimBottomConfig = sidingTrimmingConfig.GetConfig(SidingTrimmingType.OpeningBottom);
            var trimLeftConfig = sidingTrimmingConfig.GetConfig(SidingTrimmingType.OpeningLeft);
            var trimRightConfig = sidingTrimmingConfig.GetConfig(SidingTrimmingType.OpeningRight);

            var sidingTrimmingsBottomCurves = new List<SidingTrimming>();
            // Each item is the profile list of one opening. All resulting SidingTrimmings are
            // flattened into one list, so the result is not grouped by opening.
            foreach (var profiles in sidingsLayer.GetOffsettedOpeningsProfiles())
            {
                // OpeningTop config is passed in TrimProfiles' bottom slot and OpeningBottom in
                // its top slot. A profile's bottom curves are therefore handled with OpeningTop
                // settings, and its top curves with OpeningBottom settings.
                var sidingTrimmings = TrimProfiles(sidingsLayer, parsedFrame, profiles, trimTopConfig, trimBottomConfig, trimLeftConfig, trimRightConfig);
                sidingTrimmingsBottomCurves.AddRange(sidingTrimmings);
            }

            return sidingTrimmingsBottomCurves;
        }

        private List<SidingTrimming> TrimProfiles(IParsedSidingLayer sidingsLayer, IParsedHost parsedFrame, List<ProfileCurveModel> profiles, SidingTrimmingConfigItem trimBottomConfig, SidingTrimmingConfigItem trimTopConfig,
            SidingTrimmingConfigItem trimLeftConfig, SidingTrimmingConfigItem trimRightConfig)
        {
            // The same OffsetInfo is reused for every profile, and each side is moved by its own
            // config's CutLineSideOffset.
            var profileOffsetInfo = new OffsetInfo()
            {
                OnlyOffsetCurves = true,
                BottomOffset = trimBottomConfig.CutLineSideOffset,
                TopOffset = trimTopConfig.CutLineSideOffset,
                LeftOffset = trimLeftConfig.CutLineSideOffset,
                RightOffset = trimRightConfig.CutLineSideOffset
            };


            var sidingTrimmings = new List<SidingTrimming>();
            foreach (var profile in profiles)
            {
                var sidingTrimming = new SidingTrimming();

                // Nothing is captured from this call. The side curve lists read below are whatever
                // the profile holds after it runs, using the frame vectors.
                ProfileCurveModelOffseter.OffsetProfileCurveModel(profile, profileOffsetInfo, parsedFrame.FrameVectors);

                sidingTrimming.Bottom = Trim(profile.BottomCurves, sidingsLayer, trimBottomConfig);
                sidingTrimming.Top = Trim(profile.TopCurves, sidingsLayer, trimTopConfig);
                sidingTrimming.Left = Trim(profile.LeftSideCurves, sidingsLayer, trimLeftConfig);
                sidingTrimming.Right = Trim(profile.RightSideCurves, sidingsLayer, trimRightConfig);

                sidingTrimmings.Add(sidingTrimming);
            }

            return sidingTrimmings;
        }

        private SidingTrimmingCurves Trim(List<Curve> curves, IParsedSidingLayer sidingsLayer, SidingTrimmingConfigItem trimConfig)
        {
            Plane externalPlane = sidingsLayer.ExternalFromCoreP;
            // The result starts with an empty curve list. A side that is disabled or has no curves
            // still yields its config, plane and depth.
            var sidingTrimming = new SidingTrimmingCurves(trimConfig, new List<Curve>(), externalPlane, sidingsLayer.GetThickness());

            try
            {
                if (!curves.IsNullOrEmptyIList() && trimConfig.Perform)
                {
                    // Lengthening runs before projection, so the start and end offsets apply to
                    // the unprojected curves.
                    curves = OffsetEnds(curves, trimConfig);
                    curves = externalPlane.Project(curves);

                    sidingTrimming.Curves = curves;
                }
            }
            catch (Exception e)
            {
                throw;
            }

            return sidingTrimming;
        }

        private List<Curve> OffsetEnds(List<Curve> profileBottomCurves, SidingTrimmingConfigItem trimVerticalPanelBottomConfig)
        {
            var curves = new List<Curve>();
            foreach (var curve in profileBottomCurves)
            {
                // Each curve goes through LenthenCurve with the config's CutStartOffset and
                // CutEndOffset. Results are added to a new list in the same order, and the input
                // list is left untouched.
                var lenthenCurve = curve.LenthenCurve(trimVerticalPanelBottomConfig.CutStartOffset, trimVerticalPanelBottomConfig.CutEndOffset);
                curves.Add(lenthenCurve);
            }

            return curves;
        }
    }
}
