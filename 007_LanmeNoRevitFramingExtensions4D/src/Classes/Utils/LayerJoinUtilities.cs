/*
 * Works out how the layers of two walls meet at a T-junction: which layer of the joining wall
 * matches a given layer, where gaps must be cut in a layer, and whether the joined layer needs
 * halving. Each public entry point looks up both walls' type configurations and the given layer's
 * configuration, then delegates to a scanning method. Every scan first orders a wall's layers by
 * the sign of a dot product between one wall's normal and a vector along a location curve, then
 * walks them and stops at the first core-boundary layer whose framing type is Frame or WoodLog.
 * Any exception is swallowed and turns into an empty list, null or false.
 */
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;
using System.Linq;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using LanmeNo.GeometryAnalyzer.Utils;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using LanmeNo.CompoundStructureExtensions.Classes;
using LanmeNo.CompoundStructureExtensions.Utilities;
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
using LanmeNo.ElementUtils;
using LanmeNo.Geometry;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Utils
{
    public static class LayerJoinUtilities
    {
        /// <summary>
        /// True only for Wood and WoodLog configurations; the scans below use the layer-type
        /// overload as their stop condition.
        /// </summary>
        public static bool IsTJoinAllowedWithoutSplits(ConfigurationType ct)
        {
            return ct == ConfigurationType.Wood || 
                ct == ConfigurationType.WoodLog;
        }

        /// <summary>
        /// True only for Frame and WoodLog layers, so a core layer of either type ends every scan
        /// in this class.
        /// </summary>
        public static bool IsTJoinAllowedWithoutSplits(FrameLayerType layerType)
        {
            return layerType == FrameLayerType.Frame ||
                layerType == FrameLayerType.WoodLog;
        }

        /// <summary>
        /// Resolves the type configurations of both walls and the configuration of
        /// currentWallsLayer, then hands everything to IsGapNeeded.
        /// </summary>
        public static List<LayerGap> GetGapFromTConnectingWall(Autodesk.Revit.DB.HostObject currentWall,
                    Autodesk.Revit.DB.HostObject tConnectingWall, 
                    CompoundStructureLayerInfo currentWallsLayer,
                    WallAndInteger wai, Autodesk.Revit.DB.XYZ bottomToTop)
        {
            var doc = currentWall.Document;
            var tConnectingWallTypeConfig = Tallenex.Revit.Framing4D.UI.ViewModels.FrameHostTypes.HostObjectAttrbutesAndLayerInfo.GetHostObjectLinkInfoUpdatedLightweightVersion(tConnectingWall.GetHostObjectType());
            var currentWallTypeConfig = Tallenex.Revit.Framing4D.UI.ViewModels.FrameHostTypes.HostObjectAttrbutesAndLayerInfo.GetHostObjectLinkInfoUpdatedLightweightVersion(currentWall.GetHostObjectType());
            var currentWallLayerConfig = currentWallTypeConfig.FindInConfig(doc, currentWallsLayer);

            return IsGapNeeded(currentWallsLayer, currentWallTypeConfig, currentWallLayerConfig, currentWall, 
                tConnectingWall, tConnectingWallTypeConfig, wai, bottomToTop);
        }

        /// <summary>
        /// Finds the layer of tConnectingWall that has the same FramingLayerType as
        /// currentWallsLayer; joinerWallEnd is the index, 0 or 1, of the current wall's curve end
        /// at the junction. Returns null if anything throws.
        /// </summary>
        public static CompoundStructureLayerInfo? GetLayerFromWallByLayerOfOtherWall(CompoundStructureLayerInfo currentWallsLayer,
            Autodesk.Revit.DB.HostObject currentWall,
            Autodesk.Revit.DB.HostObject tConnectingWall, int joinerWallEnd         )
        {
            try
            {
                var doc = tConnectingWall.Document;
                var currentWallTypeConfig = Tallenex.Revit.Framing4D.UI.ViewModels.FrameHostTypes.HostObjectAttrbutesAndLayerInfo.GetHostObjectLinkInfoUpdatedLightweightVersion(currentWall.GetHostObjectType());
                
                var tConnectingWallTypeConfig = Tallenex.Revit.Framing4D.UI.ViewModels.FrameHostTypes.HostObjectAttrbutesAndLayerInfo.GetHostObjectLinkInfoUpdatedLightweightVersion(tConnectingWall.GetHostObjectType());

                var currentWallLayerConfig = currentWallTypeConfig.FindInConfig(doc, currentWallsLayer);

                var currentCurve = currentWall.GetLocationCurveCurve();
                var normalOfTConnectingWall = tConnectingWall.GetHostObjectNormal();

                // The vector runs from the joining end to the other end, because (joinerWallEnd +
                // 1) % 2 maps 0 to 1 and 1 to 0; with joinerWallEnd = 1 it goes from end 1 to end
                // 0.
                var vectorFromCurve = VectorUtils.GetVector(CurveUtils.GetEndPoint(currentCurve, joinerWallEnd),
                    CurveUtils.GetEndPoint(currentCurve, (joinerWallEnd + 1) % 2));

                bool normalPointingOtherWay = false;
                // A positive dot product keeps the GetAllLayers order and anything else reverses
                // it, so the walk below always starts on the side this test selects.
                if (normalOfTConnectingWall.DotProduct(vectorFromCurve) > 0)
                    normalPointingOtherWay = true;

                var allLayers = tConnectingWall.GetAllLayers();
                if (!normalPointingOtherWay) allLayers.Reverse();
                for (int i = 0; i < allLayers.Count; i++)
                {
                    CompoundStructureLayerInfo? layer = allLayers[i];
                    var tCWallLayerConfig = tConnectingWallTypeConfig.FindInConfig(doc, layer);
                    // Only the framing type is compared, so when several layers share a type the
                    // first one in scan order wins.
                    if (tCWallLayerConfig.FramingLayerType == currentWallLayerConfig.FramingLayerType)
                        return layer;

                    // The match test runs before this stop, so a core Frame or WoodLog layer can
                    // still be returned if its type matches.
                    if (tCWallLayerConfig.IsInCoreBoundary && IsTJoinAllowedWithoutSplits(tCWallLayerConfig.FramingLayerType))
                        break;
                }

                // Fallback when no match was found before the core or at all; FirstOrDefault gives
                // null when every layer is virtual.
                return allLayers.FirstOrDefault(x => !x.IsVirtualLayer());
            }
            catch { }
            return null;

        }

        /// <summary>
        /// Returns the gaps to cut rather than a flag. It walks the current wall's oriented layers
        /// to the one equal to currentWallsLayer, then, for each layer of tConnectingWall, checks
        /// whether a current-wall layer of the same framing type lies further along the scan; if
        /// so, a gap is placed where the two layers' center lines cross.
        /// </summary>
        public static List<LayerGap> IsGapNeeded(CompoundStructureLayerInfo currentWallsLayer, 
                    Tallenex.Revit.Framing4D.UI.ViewModels.FrameHostTypes.HostObjectAttrbutesAndLayerInfo currentWallTypeConfig,
                    HostObjectLayerConfigVM currentWallLayerConfig,
                    Autodesk.Revit.DB.HostObject currentWall, Autodesk.Revit.DB.HostObject tConnectingWall, 
                    Tallenex.Revit.Framing4D.UI.ViewModels.FrameHostTypes.HostObjectAttrbutesAndLayerInfo tConnectingWallTypeConfig, 
                    WallAndInteger wai, Autodesk.Revit.DB.XYZ bottomToTop)
        {
            List<LayerGap> layerGaps = new List<LayerGap>();
            try
            {
                var doc = tConnectingWall.Document;

                var curve = tConnectingWall.GetLocationCurveCurve();
                
                var currentCurveNormal = currentWall.GetHostObjectNormal();

                // Unlike the layer lookup above, the orientation uses tConnectingWall's curve from
                // wai.Wall0End tested against the current wall's normal.
                var vectorFromCurve = VectorUtils.GetVector(CurveUtils.GetEndPoint(curve, wai.Wall0End),
                    CurveUtils.GetEndPoint(curve, (wai.Wall0End + 1) % 2));

                bool normalPointingOtherWay = false;
                if (currentCurveNormal.DotProduct(vectorFromCurve) > 0)
                    normalPointingOtherWay = true;

                var allLayers = currentWall.GetAllLayers();
                if (!normalPointingOtherWay) allLayers.Reverse();

                for (int i = 0; i < allLayers.Count; i++)
                {
                    CompoundStructureLayerInfo? layer = allLayers[i];
                    // Marks the one layer of the current wall that the gaps are computed for.
                    bool currWallHasSameLayerAsTConnecwall = LayerComparer.IsEqual(doc, layer, currentWallsLayer);
                    var cWallLayerConfig = currentWallTypeConfig.FindInConfig(doc, layer);

                    // This stop is checked before the equality test, so if currentWallsLayer is
                    // itself a core Frame or WoodLog layer no gap is ever produced.
                    if (cWallLayerConfig.IsInCoreBoundary && IsTJoinAllowedWithoutSplits(cWallLayerConfig.FramingLayerType))
                        break;

                    if (currWallHasSameLayerAsTConnecwall)
                    {
                        var layersOfTConnectingWall = tConnectingWall.GetAllLayers();
                        // The T-connecting wall's layers are used in GetAllLayers order; only the
                        // current wall's list is oriented.
                        for (int j = 0; j < layersOfTConnectingWall.Count; j++)
                        {
                            CompoundStructureLayerInfo? tCLayer = layersOfTConnectingWall[j];
                            var tCWallLayerConfig = tConnectingWallTypeConfig.FindInConfig(doc, tCLayer);

                            bool placequal = false;
                            for (int k = 0; k < allLayers.Count; k++)
                            {
                                CompoundStructureLayerInfo? cLayer = allLayers[k];
                                var cWallLayerConfig2 = currentWallTypeConfig.FindInConfig(doc, cLayer);

                                if (cWallLayerConfig.IsInCoreBoundary && IsTJoinAllowedWithoutSplits(cWallLayerConfig.FramingLayerType))
                                    break;

                                if (tCWallLayerConfig.FramingLayerType == cWallLayerConfig2.FramingLayerType)
                                {
                                    // A match at or before the target layer gives no gap: with i =
                                    // 1, a match at k = 0 is skipped and a match at k = 3 sets
                                    // placequal.
                                    if (k <= i) 
                                        break;
                                    else { placequal = true; break; }
                                }
                                else if (cWallLayerConfig2.IsInCoreBoundary && IsTJoinAllowedWithoutSplits(cWallLayerConfig2.FramingLayerType))
                                {
                                    break;
                                }
                            }
                            if (placequal)
                            {
                                // The plane comes from bottomToTop and the start of the target
                                // layer's center curve.
                                var plane = PlaneUtils.NewPlane(bottomToTop, CurveUtils.GetEndPoint(layer.CenterCurve, 0));
                                // Project the start point of both curves onto the plane to get their XY positions only
                                Line curve1 = ProjectionUtils.LineProjectationOnPlane(plane, layer.CenterCurve as Line);
                                Line curve2 = ProjectionUtils.LineProjectationOnPlane(plane, tCLayer.CenterCurve as Line);

                                // Both lines grow by 100 at each end so an intersection is still
                                // found when the layer center lines stop short of each other.
                                curve1 = LineUtils.LengthenLine(curve1, 100, 100);
                                curve2 = LineUtils.LengthenLine(curve2, 100, 100);

                                XYZ xyz = IntersectionUtils.GetCurvesIntersectionPoint(curve1, curve2, null);
                                // No intersection point, for example with parallel lines, means
                                // this layer pair adds no gap.
                                if (xyz != null)
                                {
                                    var lg = new LayerGap();
                                    lg.MidPoint = xyz;
                                    // The gap is as wide as the T-connecting wall's layer,
                                    // centered on the crossing point.
                                    lg.Width = tCLayer.Layer.Width;
                                    layerGaps.Add(lg);
                                }
                            }
                        }
                        // Only the first layer equal to currentWallsLayer is processed; later
                        // layers are never examined.
                        break;
                    }
                }
            }
            catch { }
            // Empty when the target layer lies behind a core framing layer, is missing, or an
            // exception occurred.
            return layerGaps;
        }

        /// <summary>
        /// Resolves the same configurations as GetGapFromTConnectingWall and delegates to the
        /// private overload.
        /// </summary>
        public static bool IsTjoinNeededForTwithGap(Autodesk.Revit.DB.HostObject currentWall,
            Autodesk.Revit.DB.HostObject tConnectingWall, 
            CompoundStructureLayerInfo currentWallsLayer,
            WallAndInteger wai, Autodesk.Revit.DB.XYZ bottomToTop)
        {
            var doc = currentWall.Document;
            var tConnectingWallTypeConfig = Tallenex.Revit.Framing4D.UI.ViewModels.FrameHostTypes.HostObjectAttrbutesAndLayerInfo.GetHostObjectLinkInfoUpdatedLightweightVersion(tConnectingWall.GetHostObjectType());
            var currentWallTypeConfig = Tallenex.Revit.Framing4D.UI.ViewModels.FrameHostTypes.HostObjectAttrbutesAndLayerInfo.GetHostObjectLinkInfoUpdatedLightweightVersion(currentWall.GetHostObjectType());
            var currentWallLayerConfig = currentWallTypeConfig.FindInConfig(doc, currentWallsLayer);

            return IsTjoinNeededForTwithGap(currentWallsLayer, currentWallTypeConfig, currentWallLayerConfig, currentWall,
                tConnectingWall, tConnectingWallTypeConfig, wai, bottomToTop);
        }

        /// <summary>
        /// Uses the same orientation as IsGapNeeded. It returns true only when the target layer is
        /// reached and its type is neither sheathing/paneling, siding nor Null, and is Frame,
        /// WoodLog or a secondary frame; every other outcome is false.
        /// </summary>
        static bool IsTjoinNeededForTwithGap(CompoundStructureLayerInfo currentWallsLayer,
            Tallenex.Revit.Framing4D.UI.ViewModels.FrameHostTypes.HostObjectAttrbutesAndLayerInfo currentWallTypeConfig,
                    HostObjectLayerConfigVM currentWallLayerConfig,
                    Autodesk.Revit.DB.HostObject currentWall, Autodesk.Revit.DB.HostObject tConnectingWall,
                    Tallenex.Revit.Framing4D.UI.ViewModels.FrameHostTypes.HostObjectAttrbutesAndLayerInfo tConnectingWallTypeConfig,
                    WallAndInteger wai, Autodesk.Revit.DB.XYZ bottomToTop)
        {
            bool tJoinNeedsBeHalved = false;
            try
            {
                var doc = tConnectingWall.Document;

                var curveOfTCwall = tConnectingWall.GetLocationCurveCurve();

                var currentWallNormal = currentWall.GetHostObjectNormal();

                var vectorFromCurve = VectorUtils.GetVector(CurveUtils.GetEndPoint(curveOfTCwall, wai.Wall0End),
                    CurveUtils.GetEndPoint(curveOfTCwall, (wai.Wall0End + 1) % 2));

                bool normalPointingOtherWay = false;
                if (currentWallNormal.DotProduct(vectorFromCurve) > 0)
                    normalPointingOtherWay = true;

                var allLayersOfCurrentWall = currentWall.GetAllLayers();
                if (!normalPointingOtherWay) allLayersOfCurrentWall.Reverse();

                for (int i = 0; i < allLayersOfCurrentWall.Count; i++)
                {
                    CompoundStructureLayerInfo? layer = allLayersOfCurrentWall[i];
                    bool currWallHasSameLayerAsTConnecwall = LayerComparer.IsEqual(doc, layer, currentWallsLayer);
                    var cWallLayerConfig = currentWallTypeConfig.FindInConfig(doc, layer);

                    // True for any type that is not sheathing/paneling, not siding and not Null.
                    bool isSheetOrOverdrywlayer =
                        !cWallLayerConfig.FramingLayerType.IsSheathingOrPaneling() &&
                        !cWallLayerConfig.FramingLayerType.IsSiding() &&
                        cWallLayerConfig.FramingLayerType != FrameLayerType.Null;

                    // Any other layer that is a core Frame or WoodLog layer, or whose flag is
                    // true, ends the scan, so only sheathing, siding or Null layers may come
                    // before the target layer.
                    if ((cWallLayerConfig.IsInCoreBoundary && IsTJoinAllowedWithoutSplits(cWallLayerConfig.FramingLayerType) && !currWallHasSameLayerAsTConnecwall) ||
                        (isSheetOrOverdrywlayer &&!currWallHasSameLayerAsTConnecwall))
                        break;

                    if (currWallHasSameLayerAsTConnecwall && !isSheetOrOverdrywlayer)
                        return false;//no halving needed

                    // Reached only when the flag is true. For example, a target layer of a type
                    // that is neither Frame, WoodLog nor secondary frame returns false here, while
                    // a Frame layer falls through to return true.
                    if (currWallHasSameLayerAsTConnecwall && 
                        !IsTJoinAllowedWithoutSplits(cWallLayerConfig.FramingLayerType)
                        && !cWallLayerConfig.FramingLayerType.IsSecondaryFrame())
                        return false;//not a structural member with gap for now, as it ise either TJoin or CJoin

                    if (currWallHasSameLayerAsTConnecwall && isSheetOrOverdrywlayer)
                        return true;
                }
            }
            catch { }
            // Still false here, because the loop either returns directly or ends by break,
            // exhaustion or exception.
            return tJoinNeedsBeHalved;
        }
    }
}
