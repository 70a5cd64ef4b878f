/*
 * Describes one layer of a wall's compound structure together with where it sits: its center
 * curve, the wall thickness, its distances to both faces, and whether it lies in or outside the
 * core. Instances are also synthesised for curtain walls as eight placeholder layers, each tagged
 * with a reserved negative material id that the IsDummy and IsVirtual checks recognise later. Two
 * static callbacks, shared by every instance, supply the widths and layout of those placeholders.
 * Face curves are derived from the center curve by offsetting it half the layer width along the
 * wall orientation.
 */
using System;
using System.Collections.Generic;

using Autodesk.Revit.DB;

using LanmeNo.ElementUtils;
using LanmeNo.Utilities.Extensions;
using LanmeNo.Geometry;

namespace LanmeNo.CompoundStructureExtensions.Classes
{
    public class CompoundStructureLayerInfo
    {
        /// <summary>
        /// Returns the width of one curtain-wall placeholder for the given wall. It is handed the
        /// zero-width first-pass placeholder, so it can tell layers apart by function and material
        /// id. While null, the placeholders keep zero width and lie on the wall's location curve.
        /// </summary>
        public static System.Func<HostObject, CompoundStructureLayerInfo, double> GetLayerWidthForCurtainWallCallback = null;
        /// <summary>
        /// Decides per wall type whether the Structure placeholder (index 5), rather than the
        /// Substrate placeholder (index 3), is centered on the location curve. A null callback
        /// counts as false.
        /// </summary>
        public static System.Func<HostObjAttributes, bool> GetCurtainWallCenterLineGoesThroughCoreLayerCallback = null;

        /// <summary>
        /// Prefers the explicit LayerIndex and falls back to the layer's own LayerId only while
        /// LayerIndex is still -1. If reading that id throws, the result is -1.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public int LayerIndexByLayer 
        {
            get 
            {
                try 
                {
                    if (this.LayerIndex == -1 && this.Layer != null)
                        return this.Layer.LayerId;
                }
                catch { }
                return this.LayerIndex;
            }
        }

        public string FrameLayerType = "";
        public bool IsInCoreBoundary { get; set; }
        public bool IsExteriorFromCore { get; set; }
        /// <summary>
        /// Get-only, so it can be set only through the constructor.
        /// </summary>
        public bool IsStructuralMaterialIndexInCoreBoundary { get; }
        /// <summary>
        /// -1 means no index was assigned; GetDummyCurtainWallCompoundStructureLayerInfo sets 0 to
        /// 7 in list order.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public int LayerIndex = -1;
        public CompoundStructureLayer Layer { get; set; }
        /// <summary>
        /// Reference for GetExteriorCurve and GetInteriorCurve. For curtain-wall placeholders it is
        /// the wall location curve, shifted along the wall normal.
        /// </summary>
        public Curve CenterCurve { get; set; }
        public double WallThickness { get; set; }
        public double DistanceFromExternalToCenter { get; set; }
        public double DistanceFromInternalToCenter { get; set; }

        /// <summary>
        /// Reserved material ids for the eight curtain-wall placeholders.
        /// GetDummyCurtainWallCompoundStructureLayerInfo picks entries 0 to 7 by position, so order
        /// and length matter.
        /// </summary>
        public static List<long> DummyLayerMaterialIds = new List<long>()
        {
            -99887755,
            -99887766,
            -99887777,
            -99887788,
            -99887799,
            -99887700,
            -99887711,
            -99887722
        };
        /// <summary>
        /// Entry 0 marks the additional external virtual layer and entry 1 the additional internal
        /// one. The IsAdditional checks read them by position.
        /// </summary>
        public static List<long> DummyExternalLayersMaterialIds = new List<long>()
        {
            -18181818,
            -19191919
        };

        /// <summary>
        /// isPreCoreBoundary is stored as IsExteriorFromCore. The internal distance is derived
        /// rather than passed: wallWidth 0.5 and distanceFromExternal 0.2 give 0.3, and the value
        /// turns negative if distanceFromExternal exceeds wallWidth.
        /// </summary>
        public CompoundStructureLayerInfo(CompoundStructureLayer layer, Curve centerCurve, double wallWidth, double distanceFromExternal, bool isInCoreBoundary, bool isPreCoreBoundary, bool isStructuralMaterialIndexInCoreBoundary = false)
        {
            this.Layer = layer;
            this.CenterCurve = centerCurve;
            this.WallThickness = wallWidth;
            this.DistanceFromExternalToCenter = distanceFromExternal;
            this.DistanceFromInternalToCenter = wallWidth - distanceFromExternal;
            this.IsInCoreBoundary = isInCoreBoundary;
            this.IsExteriorFromCore = isPreCoreBoundary;
            this.IsStructuralMaterialIndexInCoreBoundary = isStructuralMaterialIndexInCoreBoundary;
        }

        /// <summary>
        /// Yields an empty string when there is no layer, the id is invalid, the element is not a
        /// Material, or the lookup throws. No exception leaves this method.
        /// </summary>
        public string GetMaterialName(Document doc)
        {
            try
            {
                if (this.Layer != null && this.Layer.MaterialId != ElementId.InvalidElementId)
                {
                    Material mat = CollectorUtils.GetElement(doc, this.Layer.MaterialId) as Material;
                    if (mat != null)
                        return mat.Name;
                }
            }
            catch { }
            return "";
        }

        /// <summary>
        /// wt must not be null because its Width is read. If w is null, every center curve stays
        /// null and all widths stay zero. The result always holds eight layers, indexed 0 to 7 in
        /// list order.
        /// </summary>
        public static List<CompoundStructureLayerInfo> GetDummyCurtainWallCompoundStructureLayerInfo(WallType wt, Wall w)
        {
            List<CompoundStructureLayerInfo> ret = new List<CompoundStructureLayerInfo>();
            Curve automatic_layer_curve = null;
            Curve automatic_core_layer_curve = null;
            Curve mullion_center_curve = null;
            Curve additional_ext_layer_center_curve = null;
            Curve ext_layer_center_curve = null;
            Curve int_layer_center_curve = null;
            Curve core_layer_center_curve = null;
            Curve additional_int_layer_center_curve = null;
            Curve curtain_panel_layer_center_curve = null;
            XYZ host_object_normal = null;
            // Every curve starts as the wall's location curve, so without a width callback all
            // eight placeholders coincide with it.
            if (w != null)
            {
                automatic_layer_curve = LocationUtils.GetLocationCurveCurve(w);
                host_object_normal = HostObjectUtilities.GetHostObjectNormal(w);
                automatic_core_layer_curve = automatic_layer_curve;
                mullion_center_curve = automatic_layer_curve;
                core_layer_center_curve = automatic_layer_curve;
                curtain_panel_layer_center_curve = automatic_layer_curve;
                int_layer_center_curve = automatic_layer_curve;
                ext_layer_center_curve = automatic_layer_curve;

                additional_ext_layer_center_curve = automatic_layer_curve;
                additional_int_layer_center_curve = automatic_layer_curve;
            }

            double width = wt.Width;
            // The placeholders start at zero width; real widths come only from the callback below.
            width = 0;
            // First pass: zero-width layers that exist so the callback can be asked for their
            // widths, each with its own function and dummy material id. Only the Structure
            // placeholder is flagged as inside the core boundary and structural.
            CompoundStructureLayerInfo automatic_layer = new CompoundStructureLayerInfo(new CompoundStructureLayer(width, MaterialFunctionAssignment.Finish2,
                ElementIdWrapper.Create(DummyLayerMaterialIds[4])), mullion_center_curve, 0, 0, false, true, false);
            CompoundStructureLayerInfo automatic_core_layer = new CompoundStructureLayerInfo(new CompoundStructureLayer(width, MaterialFunctionAssignment.Finish1,
                ElementIdWrapper.Create(DummyLayerMaterialIds[3])), automatic_core_layer_curve, 0, 0, false, true, false);
            CompoundStructureLayerInfo automatic_core_layer_core = new CompoundStructureLayerInfo(new CompoundStructureLayer(width, MaterialFunctionAssignment.Membrane,
                ElementIdWrapper.Create(DummyLayerMaterialIds[6])), additional_ext_layer_center_curve, 0, 0, false, true, false);

            CompoundStructureLayerInfo automatic_core_layer_interior = new CompoundStructureLayerInfo(new CompoundStructureLayer(width, MaterialFunctionAssignment.Substrate,
                ElementIdWrapper.Create(DummyLayerMaterialIds[0])), ext_layer_center_curve, 0, 0, false, true, false);
            CompoundStructureLayerInfo automatic_core_layer_exterior = new CompoundStructureLayerInfo(new CompoundStructureLayer(width, MaterialFunctionAssignment.Insulation,
                ElementIdWrapper.Create(DummyLayerMaterialIds[5])), int_layer_center_curve, 0, 0, false, true, false);
            CompoundStructureLayerInfo automatic_core_layer_core_BO = new CompoundStructureLayerInfo(new CompoundStructureLayer(width, MaterialFunctionAssignment.Structure,
                ElementIdWrapper.Create(DummyLayerMaterialIds[1])), core_layer_center_curve, 0, 0, true, false, true);
            CompoundStructureLayerInfo automatic_core_layer_interior_core = new CompoundStructureLayerInfo(new CompoundStructureLayer(width, MaterialFunctionAssignment.Finish1,
                ElementIdWrapper.Create(DummyLayerMaterialIds[7])), additional_int_layer_center_curve, 0, 0, false, true, false);
            CompoundStructureLayerInfo automatic_layer_core = new CompoundStructureLayerInfo(new CompoundStructureLayer(width, MaterialFunctionAssignment.Finish2,
                ElementIdWrapper.Create(DummyLayerMaterialIds[2])), curtain_panel_layer_center_curve, 0, 0, false, true, false);
 
            // Needs both the wall and the callback; otherwise the zero-width first-pass layers are
            // returned as they are.
            if (w != null && GetLayerWidthForCurtainWallCallback != null)
            {
                // Each width is requested with the matching placeholder, and the same variable
                // sizes that layer in the rebuild below.
                double ext_width = GetLayerWidthForCurtainWallCallback(w, automatic_core_layer);
                double int_width = GetLayerWidthForCurtainWallCallback(w, automatic_layer);
                double core_bo_width = GetLayerWidthForCurtainWallCallback(w, automatic_core_layer_core);
                double core_width = GetLayerWidthForCurtainWallCallback(w, automatic_core_layer_interior);
                double layer1_width = GetLayerWidthForCurtainWallCallback(w, automatic_core_layer_exterior);
                double hs_width = GetLayerWidthForCurtainWallCallback(w, automatic_core_layer_core_BO);
                double hs_width_c = GetLayerWidthForCurtainWallCallback(w, automatic_core_layer_interior_core);
                double curtain_panel_width = GetLayerWidthForCurtainWallCallback(w, automatic_layer_core);

                // Default layout: the Substrate placeholder (index 3, core_width) is centered.
                // Indices 2, 1 and 0 stack along the normal, and 4 to 7 along the negated normal.
                // Each offset is half the central width plus the full widths of the layers in
                // between plus half its own width. Example: core 0.2, core_bo 0.1, ext 0.05 place
                // index 2 at 0.1+0.05=0.15 and index 1 at 0.1+0.1+0.025=0.225.
                double main_width = core_width;
                mullion_center_curve = automatic_layer_curve.CreateTransformed(Transform.CreateTranslation(host_object_normal * (main_width / 2 + core_bo_width + ext_width + int_width / 2)));
                automatic_core_layer_curve = automatic_layer_curve.CreateTransformed(Transform.CreateTranslation(host_object_normal * (main_width / 2 + core_bo_width + (ext_width / 2))));
                additional_ext_layer_center_curve = automatic_layer_curve.CreateTransformed(Transform.CreateTranslation(host_object_normal * (main_width / 2 + (core_bo_width / 2))));
                // Stays on the location curve because its layer is the centered one in this
                // layout.
                ext_layer_center_curve = automatic_layer_curve;
                int_layer_center_curve = automatic_layer_curve.CreateTransformed(Transform.CreateTranslation(host_object_normal.Negate() * (main_width / 2 + layer1_width / 2)));
                core_layer_center_curve = automatic_layer_curve.CreateTransformed(Transform.CreateTranslation(host_object_normal.Negate() * (main_width / 2 + layer1_width + hs_width / 2)));
                additional_int_layer_center_curve = automatic_layer_curve.CreateTransformed(Transform.CreateTranslation(host_object_normal.Negate() * (main_width / 2 + layer1_width + hs_width + hs_width_c / 2)));
                curtain_panel_layer_center_curve = automatic_layer_curve.CreateTransformed(Transform.CreateTranslation(host_object_normal.Negate() * (main_width / 2 + layer1_width + hs_width + hs_width_c + curtain_panel_width / 2)));

                // Alternative layout: the Structure placeholder (index 5, hs_width) is centered
                // instead. Indices 4 down to 0 then sit on the normal side, with 4 adjacent at
                // hs_width/2 + layer1_width/2. Only 6 and 7 stay on the negated side.
                if (GetCurtainWallCenterLineGoesThroughCoreLayerCallback != null && GetCurtainWallCenterLineGoesThroughCoreLayerCallback(wt))
                {
                    mullion_center_curve = automatic_layer_curve.CreateTransformed(Transform.CreateTranslation(host_object_normal * (hs_width / 2 + layer1_width + core_width + core_bo_width + ext_width + int_width / 2)));
                    automatic_core_layer_curve = automatic_layer_curve.CreateTransformed(Transform.CreateTranslation(host_object_normal * (hs_width / 2 + layer1_width + core_width + core_bo_width + (ext_width / 2))));
                    additional_ext_layer_center_curve = automatic_layer_curve.CreateTransformed(Transform.CreateTranslation(host_object_normal * (hs_width / 2 + layer1_width + core_width + (core_bo_width / 2))));
                    ext_layer_center_curve = automatic_layer_curve.CreateTransformed(Transform.CreateTranslation(host_object_normal * (hs_width / 2 + layer1_width + core_width / 2)));
                    int_layer_center_curve = automatic_layer_curve.CreateTransformed(Transform.CreateTranslation(host_object_normal * (hs_width / 2 + layer1_width / 2)));
                    core_layer_center_curve = automatic_layer_curve;
                    additional_int_layer_center_curve = automatic_layer_curve.CreateTransformed(Transform.CreateTranslation(host_object_normal.Negate() * (hs_width / 2 + hs_width_c / 2)));
                    curtain_panel_layer_center_curve = automatic_layer_curve.CreateTransformed(Transform.CreateTranslation(host_object_normal.Negate() * (hs_width / 2 + hs_width_c + curtain_panel_width / 2)));
                }
                // Second pass rebuilds every placeholder with its real width and shifted curve.
                // The core and structural flags match the first pass, and wall width and distances
                // stay 0.
                automatic_layer = new CompoundStructureLayerInfo(new CompoundStructureLayer(int_width, MaterialFunctionAssignment.Finish2, ElementIdWrapper.Create(DummyLayerMaterialIds[4])), mullion_center_curve, 0, 0, false, true, false);
                automatic_core_layer = new CompoundStructureLayerInfo(new CompoundStructureLayer(ext_width, MaterialFunctionAssignment.Finish1, ElementIdWrapper.Create(DummyLayerMaterialIds[3])), automatic_core_layer_curve, 0, 0, false, true, false);
                automatic_core_layer_core = new CompoundStructureLayerInfo(new CompoundStructureLayer(core_bo_width, MaterialFunctionAssignment.Membrane, ElementIdWrapper.Create(DummyLayerMaterialIds[6])), additional_ext_layer_center_curve, 0, 0, false, true, false);
                automatic_core_layer_interior = new CompoundStructureLayerInfo(new CompoundStructureLayer(core_width, MaterialFunctionAssignment.Substrate, ElementIdWrapper.Create(DummyLayerMaterialIds[0])), ext_layer_center_curve, 0, 0, false, true, false);
                automatic_core_layer_exterior = new CompoundStructureLayerInfo(new CompoundStructureLayer(layer1_width, MaterialFunctionAssignment.Insulation, ElementIdWrapper.Create(DummyLayerMaterialIds[5])), int_layer_center_curve, 0, 0, false, true, false);
                automatic_core_layer_core_BO = new CompoundStructureLayerInfo(new CompoundStructureLayer(hs_width, MaterialFunctionAssignment.Structure, ElementIdWrapper.Create(DummyLayerMaterialIds[1])), core_layer_center_curve, 0, 0, true, false, true);
                automatic_core_layer_interior_core = new CompoundStructureLayerInfo(new CompoundStructureLayer(hs_width_c, MaterialFunctionAssignment.Finish1, ElementIdWrapper.Create(DummyLayerMaterialIds[7])), additional_int_layer_center_curve, 0, 0, false, true, false);
                automatic_layer_core = new CompoundStructureLayerInfo(new CompoundStructureLayer(curtain_panel_width, MaterialFunctionAssignment.Finish2, ElementIdWrapper.Create(DummyLayerMaterialIds[2])), curtain_panel_layer_center_curve, 0, 0, false, true, false);
            }
            // LayerIndex is set here, so LayerIndexByLayer returns these positions rather than the
            // layers' own ids.
            automatic_layer.LayerIndex = 0;
            automatic_core_layer.LayerIndex = 1;
            automatic_core_layer_core.LayerIndex = 2;
            automatic_core_layer_interior.LayerIndex = 3;
            automatic_core_layer_exterior.LayerIndex = 4;
            automatic_core_layer_core_BO.LayerIndex = 5;
            automatic_core_layer_interior_core.LayerIndex = 6;
            automatic_layer_core.LayerIndex = 7;
            ret.Add(automatic_layer);
            ret.Add(automatic_core_layer);
            ret.Add(automatic_core_layer_core);
            ret.Add(automatic_core_layer_interior);
            ret.Add(automatic_core_layer_exterior);
            ret.Add(automatic_core_layer_core_BO);
            ret.Add(automatic_core_layer_interior_core);
            ret.Add(automatic_layer_core);
            return ret;
        }

        /// <summary>
        /// A null id gives false; otherwise the id is compared through IntOrLong against the eight
        /// placeholder ids.
        /// </summary>
        public static bool IsDummyCurtainWallLayerMaterialId(ElementId id)
        {
            return id != null && DummyLayerMaterialIds.Contains(id.IntOrLong());
        }

        /// <summary>
        /// Same test as above, but against the two additional external-layer ids only.
        /// </summary>
        public static bool IsDummyExternalLayersMaterialId(ElementId id)
        {
            return id != null && DummyExternalLayersMaterialIds.Contains(id.IntOrLong());
        }

        /// <summary>
        /// Returns null if the center curve, orientation or layer is missing. A Line is translated
        /// half the layer width along the orientation, so a width of 0.3 moves it 0.15. Other
        /// curves are offset by the same distance, using the normalized cross product of the
        /// orientation and the curve's vector as the reference direction.
        /// </summary>
        public Curve GetExteriorCurve(XYZ wallOrientation)
        {
            if (this.CenterCurve != null && wallOrientation != null && this.Layer != null)
            {
                if (this.CenterCurve is Line)
                {
                    Transform translation = Transform.CreateTranslation(wallOrientation * this.Layer.Width / 2);
                    return this.CenterCurve.CreateTransformed(translation);
                }
                else
                {
                    XYZ dir = VectorUtils.GetVectorOfCurve(this.CenterCurve);
                    XYZ dir2 = VectorUtils.GetCrossProduct(wallOrientation, dir).Normalize();
                    return this.CenterCurve.CreateOffset(this.Layer.Width / 2, dir2);
                }
            }
            return null;
        }

        /// <summary>
        /// Mirrors GetExteriorCurve with the orientation negated, so the two results lie half a
        /// layer width on either side of the center curve.
        /// </summary>
        public Curve GetInteriorCurve(XYZ wallOrientation)
        {
            if (this.CenterCurve != null && wallOrientation != null && this.Layer != null)
            {
                if (this.CenterCurve is Line)
                {
                    Transform translation = Transform.CreateTranslation(wallOrientation.Negate() * this.Layer.Width / 2);
                    return this.CenterCurve.CreateTransformed(translation);
                }
                else
                {
                    XYZ dir = VectorUtils.GetVectorOfCurve(this.CenterCurve);
                    XYZ dir2 = VectorUtils.GetCrossProduct(wallOrientation.Negate(), dir).Normalize();
                    return this.CenterCurve.CreateOffset(this.Layer.Width / 2, dir2);
                }
            }
            return null;
        }

        /// <summary>
        /// Recognises only the two additional external-layer ids, not the eight curtain-wall
        /// placeholder ids.
        /// </summary>
        public bool IsVirtualLayer()
        {
            return this.Layer != null && IsDummyExternalLayersMaterialId(this.Layer.MaterialId);
        }

        /// <summary>
        /// Compares against entry 1 of DummyExternalLayersMaterialIds by position.
        /// </summary>
        public bool IsAdditionalInternalVirtualLayer()
        {
            return this.Layer != null && DummyExternalLayersMaterialIds[1] == this.Layer.MaterialId.IntOrLong();
        }

        /// <summary>
        /// Compares against entry 0 of DummyExternalLayersMaterialIds by position.
        /// </summary>
        public bool IsAdditionalExternalVirtualLayer()
        {
            return this.Layer != null && DummyExternalLayersMaterialIds[0] == this.Layer.MaterialId.IntOrLong();
        }

        /// <summary>
        /// Identity is the layer id, the function and the two additional-virtual flags; curves,
        /// widths, distances and core flags are ignored. Returns false when either side has no
        /// layer, even if both lack one.
        /// </summary>
        public bool EqualsTo(CompoundStructureLayerInfo other)
        {
            return other != null && this.Layer != null && other.Layer != null &&
                this.Layer.LayerId == other.Layer.LayerId &&
                this.Layer.Function == other.Layer.Function &&
                this.IsAdditionalExternalVirtualLayer() == other.IsAdditionalExternalVirtualLayer() &&
                this.IsAdditionalInternalVirtualLayer() == other.IsAdditionalInternalVirtualLayer();
        }
    }
}
