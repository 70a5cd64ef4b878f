/*
 * Works out a Revit BoundingBoxXYZ that serves as the crop or section box for a detail, section or
 * assembly view of one framing element or a stack of them. The element's extents (length, height
 * and thickness) are measured along its frame vectors or instance orientations. The frame
 * transform is turned for the requested view type and converted into a section transform. Min and
 * max are then set around the measured centre, with one unit of padding and per-view adjustments.
 * Helpers read GLOBAL_STATE.FRAME_HOST_TYPE through IsFloorRoof: the smart-view entry point sets
 * it for the call and resets it to wall afterwards, while the other entry points rely on whatever
 * state the caller left. Update operations return a corner-anchored box instead of a centred one.
 */
using LanmeNo.CollectionExtensions;
using LanmeNo.ElementExtentions;
using LanmeNo.ElementUtils;
using LanmeNo.ElementUtils.GeometryUtils;
using LanmeNo.Geometry;
using LanmeNo.GeometryAnalyzer.ValueObjects;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Comparers.Equality;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using LanmeNo.Revit.FramingExtensions4D.Classes.Profile;
using LanmeNo.Revit.FramingExtensions4D.Classes.WorkShop;
using LanmeNo.Revit.FramingExtensions4D.Classes.WorkShop.SmartViews;
using LanmeNo.Utilities;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using System;
using System.Collections.Generic;
using System.Linq;
using static LanmeNo.Utilities.Extensions.ElementIdExtensions;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Views.MakeshiftAssembly
{
    /// <summary>
    /// Stateless static helpers. The only shared state they read or write is
    /// GLOBAL_STATE.FRAME_HOST_TYPE, so calls that depend on it must not interleave.
    /// </summary>
    public static class DetailViewSectionBoxCalculator
    {
        /// <summary>
        /// Smart-view entry point. It orients the frame, measures the extents, converts thickness
        /// into view depth, sizes the box per view type and copies crop settings. Any exception
        /// yields null and sets gabarits to null. In stack mode the document comes from the first
        /// list item, while orientation and single-host checks come from stackViewFv and extents
        /// are measured over all hosts in the list.
        /// </summary>
        public static BoundingBoxXYZ GetViewSectionBoxSmartViews(SmartViewConfig viewConfig, SmartViewConfigItem itemConfig, List<FramingHost> lFrameHost, out ElementInDetailViewGabarits gabarits, bool updateOperation = false,
          bool useForStackElementViews = false, FramingHost stackViewFv = null)
        {
            FramingHost restoreHost = null;
            FrameVectors restoreFv = null;
            try
            {
                // Every call starts as a wall frame, so a type left over from an earlier call
                // cannot leak in. Floors, roofs and ceilings override this below, before any
                // helper reads it.
                GLOBAL_STATE.FRAME_HOST_TYPE = FrameHostType.WallFrame;
                // An empty list makes fh null, so the Document access throws and the outer catch
                // turns the call into a null result.
                FramingHost fh = lFrameHost.FirstOrDefault();
                Document doc = fh.Document;
                if (useForStackElementViews) fh = stackViewFv;
                // The original frame vectors are kept so that the temporary override for sloped
                // elements can be put back before the box is returned.
                restoreHost = fh;
                restoreFv = fh.Fv;
                // For sloped family instances, the frame is rebuilt from the instance's facing
                // orientation, its negated hand orientation and their cross product, so the view
                // follows the instance's own axes. This writes to fh.Fv, which stays visible to
                // anyone reading the same FramingHost until it is restored.
                if (itemConfig.RotateSlopedElements)
                {
                    FamilyInstance famInsst = fh.DirectFrameHost as FamilyInstance;
                    if (famInsst != null)
                    {
                        var fvfacingOrientation = famInsst.FacingOrientation;
                        var fvhandOrientation = -famInsst.HandOrientation;
                        XYZ up = fvfacingOrientation.CrossProduct(fvhandOrientation);
                        fh.Fv = new FrameVectors(FrameVectorBase.Create(fvfacingOrientation, fvhandOrientation, up));
                    }
                }
                var boundingBox = new BoundingBoxXYZ();
                // This is the transform object of the new box. It is filled in further down and
                // assigned back to the box.
                var boundingBoxTransform = boundingBox.Transform;
                // The host type chosen here decides what GLOBAL_STATE.IsFloorRoof() returns for
                // every helper called afterwards. It must therefore be set before the floor/roof
                // vector conversion and the measuring.
                if(fh.DirectFrameHost is Floor) GLOBAL_STATE.FRAME_HOST_TYPE = FrameHostType.FloorFrame;
                if(fh.DirectFrameHost is FootPrintRoof || fh.DirectFrameHost is Ceiling) GLOBAL_STATE.FRAME_HOST_TYPE = FrameHostType.RoofFrame;
                var fv = fh.Fv;
                var fvTransform = fv.ToTransform();
                // When the configuration reverses front and back views for this host, the flipped
                // front transform replaces the plain one.
                if (viewConfig.GetReverseFrontBackViews(fh))
                {
                    fvTransform = fv.ToFlipedFrontViewTransform();
                }
                FrameVectorBase fvfloor = null;
                // GetFloorRoofVectorsAsWall returns wall-like vectors and also rewrites the bases
                // of fvTransform in place. The view direction applied next is therefore derived
                // from the wall-like orientation.
                if (GLOBAL_STATE.IsFloorRoof())
                {
                    fvfloor = GetFloorRoofVectorsAsWall(fvTransform);
                }
                fvTransform = GetNeededViewDirections(fvTransform, itemConfig);
                var viewSectionTransform = GetViewSectionTransform(fvTransform, itemConfig.AssemblieViewType);
                // Walls and other non-floor hosts keep their own frame vectors for the later
                // thickness conversion.
                fvfloor = fvfloor != null ? fvfloor : fv;
                ElementInDetailViewGabarits eidvGabarits = null;
                XYZ facingOrientation = null;
                XYZ handOrientation = null;
                // For line-based family instances, the raw facing and hand orientations are handed
                // to the measuring, so extents are taken along the instance's own axes. Otherwise
                // both stay null and the measuring falls back to the frame vectors.
                if (itemConfig.RotateSlopedElements && ElementGroupingByMeasureConfig.IsLineBasedElement(fh.DirectFrameHost))
                {
                    FamilyInstance famInsst = fh.DirectFrameHost as FamilyInstance;
                    if (famInsst != null)
                    {
                        facingOrientation = famInsst.FacingOrientation;
                        handOrientation = famInsst.HandOrientation;
                    }
                }
                if (itemConfig.RotateSlopedElements && useForStackElementViews)
                {
                    // In stack mode the host of stackViewFv takes priority. When that host is
                    // line-based, its orientations replace any read from fh.
                    if (ElementGroupingByMeasureConfig.IsLineBasedElement((stackViewFv ?? fh).DirectFrameHost))
                    {
                        FamilyInstance famInsst = (stackViewFv ?? fh).DirectFrameHost as FamilyInstance;
                        if (famInsst != null)
                        {
                            facingOrientation = famInsst.FacingOrientation;
                            handOrientation = famInsst.HandOrientation;
                        }
                    }
                }
                // For front/back elevations and A sections of rotated family instances, the view
                // is turned a quarter-turn about its depth axis. Z is rebuilt as X×Y so the basis
                // stays right-handed. The hand orientation is turned the same quarter-turn about
                // the facing orientation, so the measured length direction matches the rotated
                // view's horizontal axis.
                if (itemConfig.RotateSlopedElements && fh.DirectFrameHost is FamilyInstance && itemConfig.AssemblieViewType.In(
                  RevitAssemblyViewType.ElevationFront,
                  RevitAssemblyViewType.ElevationBack,
                  RevitAssemblyViewType.DetailSectionA,
                  RevitAssemblyViewType.DetailSectionABack
                  ))
                {
                    viewSectionTransform.BasisX = VectorUtils.RotateVector(viewSectionTransform.BasisX, viewSectionTransform.BasisZ, Math.PI / 2);
                    viewSectionTransform.BasisY = VectorUtils.RotateVector(viewSectionTransform.BasisY, viewSectionTransform.BasisZ, Math.PI / 2);
                    viewSectionTransform.BasisZ = viewSectionTransform.BasisX.CrossProduct(viewSectionTransform.BasisY);
                    if (handOrientation != null && facingOrientation != null) handOrientation = VectorUtils.RotateVector(handOrientation, facingOrientation, Math.PI / 2);
                }

                // Stack mode measures the union of edge curves from every host in the list.
                // Otherwise only the direct host's edges are measured.
                if (useForStackElementViews)
                {
                    eidvGabarits = GetGabaritsOfElementSmartViews(lFrameHost, doc, stackViewFv ?? fh, facingOrientation, handOrientation);
                }
                else
                {
                    eidvGabarits = GetGabaritsOfElementSmartViews(fh.DirectFrameHost, fh, facingOrientation, handOrientation);
                }
                // If measuring produced null, the host's world-axis bounding box is used instead.
                // Its centre becomes the origin, the X span the length, the Y span the thickness
                // and the Z span the height. For example, min (0,0,0) and max (10,0.5,8) give
                // origin (5,0.25,4), length 10, thickness 0.5 and height 8.
                if (eidvGabarits == null)
                {
                    var bb = fh.DirectFrameHost.get_BoundingBox(null);
                    eidvGabarits = new ElementInDetailViewGabarits();
                    eidvGabarits.Origin = (bb.Min + bb.Max) / 2;
                    eidvGabarits.Thickness = bb.Max.Y - bb.Min.Y;
                    eidvGabarits.Length = bb.Max.X - bb.Min.X;
                    eidvGabarits.Height = bb.Max.Z - bb.Min.Z;
                }
                // The out parameter refers to this object, so later edits to it reach the caller.
                // If eidvGabarits is later reassigned to another object, that new object does not
                // reach the caller.
                gabarits = eidvGabarits;
                double parentHostElementThickness = 0;
                // In stack mode there is no single parent host to ask, so the measured thickness,
                // taken before the depth conversion, stands in as the parent thickness.
                if (useForStackElementViews)
                {
                    parentHostElementThickness = eidvGabarits.Thickness;
                }
                // Thickness becomes the half-depth along the section's Z axis. GetThicknesOffView
                // picks half of the thickness, length or height, depending on which frame axis
                // lines up with that direction.
                eidvGabarits.Thickness = GetThicknesOffView(viewSectionTransform.BasisZ, eidvGabarits.Thickness, eidvGabarits.Length, eidvGabarits.Height, fvfloor, IsFloorLike(fv.Normal) || GLOBAL_STATE.IsFloorRoof());
                // The box is centred on the measured origin and takes the axes of the section
                // transform.
                boundingBoxTransform.Origin = eidvGabarits.Origin;
                try
                {
                    boundingBox.Transform = boundingBoxTransform;
                    boundingBoxTransform.BasisX = viewSectionTransform.BasisX;
                    boundingBoxTransform.BasisY = viewSectionTransform.BasisY;
                    boundingBoxTransform.BasisZ = viewSectionTransform.BasisZ;
                    boundingBox.Transform = boundingBoxTransform;
                }
                catch(Exception)
                {
                }
                // Enabled is set so the box acts as an active crop region.
                boundingBox.Enabled = true;

                // One unit of padding (Revit internal units are feet) is added to every
                // half-extent.
                double plusByHeight = 1;
                double plusBythickness = 1;
                double plusByLength = 1;

                // Thickness is already a half-depth here, so the box depth runs symmetrically. For
                // example, 0.25 gives thicknesMax 1.25 and thicknesMin -1.25.
                double thicknesMax = eidvGabarits.Thickness + plusBythickness;
                double thicknesMin = -thicknesMax;
                
                // Section and plan view types cut at the origin plane: their minimum becomes 0, so
                // only the positive side remains.
                ModifyThicknessIfByViewType(itemConfig.AssemblieViewType, ref thicknesMin, ref thicknesMax);
                
                if (!useForStackElementViews)
                {
                    // In single-host mode the parent host's thickness drives the top- and
                    // left-based view extents below.
                    parentHostElementThickness = HostObjectUtilities.GetThickness(fh.ParentHost);
                }
                // When the parent reports no thickness, the direct host alone is measured again. A
                // non-zero result replaces the gabarits and supplies the parent thickness. Trusses
                // skip this step.
                if (parentHostElementThickness == 0 && !(fh.DirectFrameHost is Truss))
                {
                    var eidvGabaritsOfSingleElement = GetGabaritsOfElementSmartViews(fh.DirectFrameHost, fh, facingOrientation, handOrientation);
                    if (eidvGabaritsOfSingleElement != null && eidvGabaritsOfSingleElement.Thickness != 0)
                    {
                        eidvGabarits = eidvGabaritsOfSingleElement;
                        parentHostElementThickness = eidvGabarits.Thickness;
                    }
                }
                // If thickness is still zero, the length stands in for it. When the measured
                // thickness is also zero, the depth extents come from the length. For example,
                // length 8 gives thicknesMax 8/2+1 = 5.
                if (parentHostElementThickness == 0 && !(fh.DirectFrameHost is Truss))
                {
                    parentHostElementThickness = eidvGabarits.Length;
                    if (eidvGabarits.Thickness == 0)
                    {
                        eidvGabarits.Thickness = parentHostElementThickness;
                        thicknesMax = eidvGabarits.Thickness / 2 + plusBythickness;
                        thicknesMin = -thicknesMax;
                    }
                }
                // For floors, roofs and ceilings outside the 3D ortho view, the slab's real
                // thickness moves into the height slot and the measured height becomes the parent
                // thickness. Top-based views therefore size their height from the plan dimension.
                // The 3D ortho view instead takes its depth from half the real thickness plus
                // padding.
                if (GLOBAL_STATE.IsFloorRoof() || fh.DirectFrameHost is Ceiling)
                {

                    if (itemConfig.AssemblieViewType != RevitAssemblyViewType.TreeDOrtho)
                    {
                        parentHostElementThickness = eidvGabarits.RealThickness;
                        var tempThick = parentHostElementThickness;
                        parentHostElementThickness = eidvGabarits.Height;
                        eidvGabarits.Height = tempThick;
                    }
                    else
                    {
                        thicknesMax = eidvGabarits.RealThickness / 2 + plusBythickness;
                        thicknesMin = -thicknesMax;
                    }
                }
                // The box is symmetric about the origin. For example, height 10 gives heightMax 6
                // and heightMin -6.
                double heightMax = eidvGabarits.Height / 2 + plusByHeight;
                double heightMin = -heightMax;
                
                // Top-based views replace the height extents with half the parent thickness plus
                // padding.
                ModifyHeightByViewType(itemConfig.AssemblieViewType, ref heightMin, ref heightMax, parentHostElementThickness, plusByHeight);
                
                double lengthMax = eidvGabarits.Length / 2 + plusByLength;
                double lengthMin = -lengthMax;
                
                // Left-based views replace the length extents with half the parent thickness plus
                // padding.
                ModifyLengthByViewType(itemConfig.AssemblieViewType, ref lengthMin, ref lengthMax, parentHostElementThickness, plusByLength);

                // Box axes are ordered as X = length, Y = height and Z = depth. The exception is
                // the 3D ortho view of non-slab hosts, where Y holds the thickness and Z the
                // height.
                if (fh.DirectFrameHost is Floor || fh.DirectFrameHost is FootPrintRoof || fh.DirectFrameHost is Ceiling || itemConfig.AssemblieViewType != RevitAssemblyViewType.TreeDOrtho)
                {
                    boundingBox.Max = new XYZ(lengthMax, heightMax, thicknesMax);
                    boundingBox.Min = new XYZ(lengthMin, heightMin, thicknesMin);
                }
                else
                {
                    boundingBox.Max = new XYZ(lengthMax, thicknesMax, heightMax);
                    boundingBox.Min = new XYZ(lengthMin, thicknesMin, heightMin);
                }
                // Floor top and bottom views drop the top-based height override: the height goes
                // back to half the height plus padding, and the Y and Z slots are swapped.
                if (fh.DirectFrameHost is Floor)
                {
                    if (itemConfig.AssemblieViewType == RevitAssemblyViewType.ElevationTop || itemConfig.AssemblieViewType == RevitAssemblyViewType.ElevationBottom)
                    {
                        //change min and max
                        heightMax = eidvGabarits.Height / 2 + plusByHeight;
                        heightMin = -heightMax;
                        boundingBox.Max = new XYZ(lengthMax, thicknesMax, heightMax);
                        boundingBox.Min = new XYZ(lengthMin, thicknesMin, heightMin);
                    }
                }

                // For updates outside 3D ortho, except floors, the box is re-anchored so that its
                // minimum X and Y sit at the origin and its depth lies on the negative side. For
                // example, lengthMax 11, heightMax 6 and thicknesMin -1.25 give max (22,12,0) and
                // min (0,0,-2.5).
                if (updateOperation && itemConfig.AssemblieViewType != RevitAssemblyViewType.TreeDOrtho && !(fh.DirectFrameHost is Floor))
                {
                    // For roofs and ceilings the height and depth extents change places before the
                    // corner box is built.
                    if (fh.DirectFrameHost is FootPrintRoof || fh.DirectFrameHost is Ceiling)
                    {
                        SwapUtills.Swap(ref heightMax, ref thicknesMax);
                        SwapUtills.Swap(ref heightMin, ref thicknesMin);
                    }
                    boundingBox.Max = new XYZ(lengthMax * 2, heightMax * 2, 0);

                    // Section and plan types have a zero minimum, so the depth falls back to
                    // -thicknesMax instead of doubling zero.
                    if (!(thicknesMin.IsDoublesEqual(0)))
                    {
                        boundingBox.Min = new XYZ(0, 0, thicknesMin * 2);
                    }
                    else
                    {
                        boundingBox.Min = new XYZ(0, 0, -thicknesMax);
                    }
                    
                    // The origin is moved down by half the measured height, along the normal by
                    // half heightMax, and against left-to-right by half lengthMax.
                    var cornerTransform = boundingBox.Transform;
                    cornerTransform.Origin = (cornerTransform.Origin - fv.BottomToTop * eidvGabarits.Height / 2);
                    cornerTransform.Origin = (cornerTransform.Origin + fv.Normal * heightMax / 2);
                    cornerTransform.Origin = (cornerTransform.Origin + fv.LeftToRight.Negate() * lengthMax / 2);
                    boundingBox.Transform = cornerTransform;
                }
                // Crop settings are copied for every view type except 3D ortho.
                if (itemConfig.AssemblieViewType != RevitAssemblyViewType.TreeDOrtho)
                    DetailViewMakeshiftAssemblyControllerBase.CopyCropSettingsFrom(fh, itemConfig, boundingBox);

                return boundingBox;
            }
            catch
            {
            }
            finally
            {
                // Runs on success and on failure, so the host type never outlives this call and
                // the frame vectors that may have been replaced for sloped elements are restored.
                GLOBAL_STATE.FRAME_HOST_TYPE = FrameHostType.WallFrame;
                if (restoreHost != null) restoreHost.Fv = restoreFv;
            }
            gabarits = null;
            return null;
        }

        /// <summary>
        /// FramingHost overload. It does not set GLOBAL_STATE, so its floor/roof handling depends
        /// on the state the caller left. It measures with GetGabaritsOfElement and returns null on
        /// any exception.
        /// </summary>
        public static BoundingBoxXYZ GetViewSectionBox(IViewConfig assemblyConfig, IViewConfigItem itemConfig, FramingHost frameHost, bool updateOperation = false)
        {
            try
            {  
                var fv = frameHost.Fv;
                var fvTransform = fv.ToTransform();
                if (assemblyConfig.GetReverseFrontBackViews(frameHost))
                {
                    fvTransform = fv.ToFlipedFrontViewTransform();
                }
                FrameVectorBase fvfloor = null;
                if (GLOBAL_STATE.IsFloorRoof())
                {
                    fvfloor = GetFloorRoofVectorsAsWall(fvTransform);
                }
                fvTransform = GetNeededViewDirections(fvTransform, itemConfig);
                var viewSectionTransform = GetViewSectionTransform(fvTransform, itemConfig.AssemblieViewType);
                var eidvGabarits = GetGabaritsOfElement(frameHost, fv, fvfloor, viewSectionTransform);
                // The section transform is centred on the measured origin and becomes the box
                // transform once the extents are set.
                viewSectionTransform.Origin = eidvGabarits.Origin;
                var boundingBox = new BoundingBoxXYZ();
                boundingBox.Enabled = true;

                double plusByHeight = 1;
                double plusByByLength = 1;
                double plusByThickness = 1;

                double thicknesMax = eidvGabarits.Thickness + plusByThickness;
                double thicknesMin = -thicknesMax;
                
                ModifyThicknessIfByViewType(itemConfig.AssemblieViewType, ref thicknesMin, ref thicknesMax);

                // For wall hosts in top-based views, any hosted door raises the height padding
                // from 1 to 3. The top-based height override receives that padding, so a 0.5 thick
                // wall gets heightMax 0.25+3 = 3.25.
                Autodesk.Revit.DB.Wall parentHost = frameHost.DirectFrameHost as Autodesk.Revit.DB.Wall;
                if (parentHost != null && itemConfig.AssemblieViewType.IsTopBasedView())
                {
                    if (HostUtils.GetHostedElements(parentHost, ElementInfoCS.GetHostElement, true, false)
                        .Any(he => he is FamilyInstance && he.Category.Id.IntOrLong() == (long)BuiltInCategory.OST_Doors))
                    {
                        plusByHeight = 3;
                    }
                }
                
                double parentHostElementThickness = HostObjectUtilities.GetThickness(frameHost.ParentHost);
                // For floors and roofs, the real thickness takes the height slot and the measured
                // height becomes the parent thickness used by the top and left overrides.
                if (GLOBAL_STATE.IsFloorRoof())
                {
                    parentHostElementThickness = eidvGabarits.RealThickness;
                    var tempThick = parentHostElementThickness;
                    parentHostElementThickness = eidvGabarits.Height;
                    eidvGabarits.Height = tempThick;
                }
                double heightMax = eidvGabarits.Height / 2 + plusByHeight;
                double heightMin = -heightMax;
                
                ModifyHeightByViewType(itemConfig.AssemblieViewType, ref heightMin, ref heightMax, parentHostElementThickness, plusByHeight);
                
                double lengthMax = eidvGabarits.Length / 2 + plusByByLength;
                double lengthMin = -lengthMax;
                
                ModifyLengthByViewType(itemConfig.AssemblieViewType, ref lengthMin, ref lengthMax, parentHostElementThickness, plusByByLength);

                boundingBox.Max = new XYZ(lengthMax, heightMax, thicknesMax);
                boundingBox.Min = new XYZ(lengthMin, heightMin, thicknesMin);
                boundingBox.Transform = viewSectionTransform;

                // Update operations build the same corner-anchored box as the smart-view path.
                // Both branches set the same maximum and differ only in how the depth minimum is
                // chosen.
                if (updateOperation)
                {
                    if (!(thicknesMin.IsDoublesEqual(0)))
                    {
                        boundingBox.Max = new XYZ(lengthMax * 2, heightMax * 2, 0);
                        boundingBox.Min = new XYZ(0, 0, thicknesMin * 2);
                    }
                    else
                    {
                        boundingBox.Max = new XYZ(lengthMax * 2, heightMax * 2, 0);
                        boundingBox.Min = new XYZ(0, 0, -thicknesMax);
                    }
                    // The origin is shifted down by half the height, along the normal by half
                    // heightMax, and against left-to-right by half lengthMax.
                    var cornerTransform = boundingBox.Transform;
                    cornerTransform.Origin = cornerTransform.Origin - fv.BottomToTop * eidvGabarits.Height / 2;
                    cornerTransform.Origin = cornerTransform.Origin + fv.Normal * heightMax / 2;
                    cornerTransform.Origin = cornerTransform.Origin + fv.LeftToRight.Negate() * lengthMax / 2;
                    boundingBox.Transform = cornerTransform;
                }
                
                return boundingBox;
            }
            catch
            {
            }
            return null;
        }
        /// <summary>
        /// Assembly overload driven by an element and explicit frame vectors. The frame transform
        /// is always passed through the floor/roof conversion here, whatever the host type. The
        /// parent thickness defaults to the measured real thickness.
        /// </summary>
        public static BoundingBoxXYZ GetViewSectionBox(AssemblyViewConfig assemblyConfig, AssemblyViewConfigItem itemConfig, Element mainElementOfAssembly, FrameVectorBase fv, bool updateOperation = false)
        {
            try
            {
                var fvTransform = fv.ToTransform();
                if (assemblyConfig.GetReverseFrontBackViews(mainElementOfAssembly))
                {
                    fvTransform = fv.ToFlipedFrontViewTransform();
                }
                FrameVectorBase fvfloor = null;
                // This call rewrites the bases of fvTransform in place, so the view direction
                // below starts from the converted orientation.
                fvfloor = GetFloorRoofVectorsAsWall(fvTransform);
                fvTransform = GetNeededViewDirections(fvTransform, itemConfig);
                var viewSectionTransform = GetViewSectionTransform(fvTransform, itemConfig.AssemblieViewType);
                var eidvGabarits = GetGabaritsOfElement(mainElementOfAssembly, fv, fvfloor, viewSectionTransform);
                viewSectionTransform.Origin = eidvGabarits.Origin;
                var boundingBox = new BoundingBoxXYZ();
                boundingBox.Enabled = true;
                double plusByHeight = 1;
                double plusByLength = 1;
                double plusByThickness = 1;

                double thicknesMax = eidvGabarits.Thickness + plusByThickness;
                double thicknesMin = -thicknesMax;
                
                ModifyThicknessIfByViewType(itemConfig.AssemblieViewType, ref thicknesMin, ref thicknesMax);

                // The element's measured thickness drives the top- and left-based overrides.
                double parentHostElementThickness = eidvGabarits.RealThickness;
                if (IsFloorLike(fv.Normal))
                {
                    parentHostElementThickness = eidvGabarits.RealThickness;
                    var tempThick = parentHostElementThickness;
                    parentHostElementThickness = eidvGabarits.Height;
                    eidvGabarits.Height = tempThick;
                }
                double heightMax = eidvGabarits.Height / 2 + plusByHeight;
                double heightMin = -heightMax;
                
                ModifyHeightByViewType(itemConfig.AssemblieViewType, ref heightMin, ref heightMax, parentHostElementThickness, plusByHeight);
                
                double lengthMax = eidvGabarits.Length / 2 + plusByLength;
                double lengthMin = -lengthMax;
                
                ModifyLengthByViewType(itemConfig.AssemblieViewType, ref lengthMin, ref lengthMax, parentHostElementThickness, plusByLength);


                boundingBox.Max = new XYZ(lengthMax, heightMax, thicknesMax);
                boundingBox.Min = new XYZ(lengthMin, heightMin, thicknesMin);
                boundingBox.Transform = viewSectionTransform;
                // Same corner re-anchoring as the other overloads. For example, lengthMax 6 and
                // heightMax 4 give max (12,8,0).
                if (updateOperation)
                {
                    if (!(thicknesMin.IsDoublesEqual(0)))
                    {
                        boundingBox.Max = new XYZ(lengthMax * 2, heightMax * 2, 0);
                        boundingBox.Min = new XYZ(0, 0, thicknesMin * 2);
                    }
                    else
                    {
                        boundingBox.Max = new XYZ(lengthMax * 2, heightMax * 2, 0);
                        boundingBox.Min = new XYZ(0, 0, -thicknesMax);
                    }
                    var cornerTransform = boundingBox.Transform;
                    cornerTransform.Origin = cornerTransform.Origin - fv.BottomToTop * eidvGabarits.Height / 2;
                    cornerTransform.Origin = cornerTransform.Origin + fv.Normal * heightMax / 2;
                    cornerTransform.Origin = cornerTransform.Origin + fv.LeftToRight.Negate() * lengthMax / 2;
                    boundingBox.Transform = cornerTransform;
                }
                return boundingBox;
            }
            catch
            {
            }
            return null;
        }
        /// <summary>
        /// Builds wall-like frame vectors for a floor or roof. X and Y are mapped through the
        /// inverse of the floor-to-wall transform, and Z is mapped through the transform itself and
        /// negated. The passed transform is modified in place, and the returned vectors are its new
        /// bases.
        /// </summary>
        public static FrameVectorBase GetFloorRoofVectorsAsWall(Transform fvTransform)
        {
            var newfv = new FrameVectorBase();
            var fromFloorToWall = FloorUtils.GetTransformToWallPossiton(fvTransform.BasisY, fvTransform.BasisX).Inverse;
            fvTransform.set_Basis(0, fromFloorToWall.OfVector(fvTransform.get_Basis(0)));
            fvTransform.set_Basis(1, fromFloorToWall.OfVector(fvTransform.get_Basis(1)));
            fvTransform.set_Basis(2, fromFloorToWall.Inverse.OfVector(fvTransform.get_Basis(2)).Negate());
            newfv.LeftToRight = fvTransform.BasisX;
            newfv.BottomToTop = fvTransform.BasisY;
            newfv.Normal = fvTransform.BasisZ;
            return newfv;
        }
        #region Private Methods
        /// <summary>
        /// Limits a part to its own span along the host's location line. The part's extreme points
        /// along lengthVector are projected onto the unbounded host line and joined into a bound
        /// line. If either extreme point is missing, the host line is returned unchanged.
        /// </summary>
        private static Curve GetPartLocationLineClippedToPartDimensions(Part part, Curve partHostLocLine, XYZ lengthVector)
        {
            XYZ minPart, maxPart;
            ElementGeometryBoundaryUtils.GetMostDistantPointsOfElement(part, lengthVector, out minPart, out maxPart);
            if (minPart != null && maxPart != null)
            {
                minPart = ProjectionUtils.GetPointProjected(CurveUtils.MakeUnbound(partHostLocLine), minPart);
                maxPart = ProjectionUtils.GetPointProjected(CurveUtils.MakeUnbound(partHostLocLine), maxPart);
                return LineUtils.NewLineBound(minPart, maxPart);
            }
            return partHostLocLine;

        }
        /// <summary>
        /// Measures extents for a FramingHost. Wall-hosted elements take their length from the
        /// wall's location line, their height from the world-Z extremes and their thickness from
        /// the wall. Other elements are measured along flattened frame directions and centred on
        /// their bounding box.
        /// </summary>
        public static ElementInDetailViewGabarits GetGabaritsOfElement(FramingHost framingHost, FrameVectorBase fv, FrameVectorBase fvfloor, Transform t)
        {
            var eidvGabarits = new ElementInDetailViewGabarits();

            if (framingHost.ParentHost is Wall)
            {
                #region Height
                XYZ minPointHeight, maxPointHeight;
                // Height is measured along world Z whatever the frame orientation, and the extreme
                // points also fix the element's base level.
                ElementGeometryBoundaryUtils.GetMostDistantPointsOfElement(framingHost.DirectFrameHost, XYZ.BasisZ, out minPointHeight, out maxPointHeight);
                Curve elementLocationLine = LocationUtils.GetLocationCurveCurve(framingHost.ParentHost);

                if (framingHost.DirectFrameHost is Part)
                {
                    // A part covers only a piece of its wall, so the wall line is clipped to the
                    // part's extent along left-to-right before the length and centre are taken.
                    elementLocationLine = GetPartLocationLineClippedToPartDimensions(framingHost.DirectFrameHost as Part, elementLocationLine, fv.LeftToRight);
                }
                var bb = BoundingBoxUtils.GetBoundingBox(framingHost.DirectFrameHost);
                eidvGabarits.Length = elementLocationLine.ApproximateLength;
                // The bounding-box height is computed first and passed as the last argument to the
                // distance along Z.
                eidvGabarits.Height = bb.Max.Z - bb.Min.Z;
                eidvGabarits.Height = PointUtils.GetDistance(minPointHeight, maxPointHeight, XYZ.BasisZ, eidvGabarits.Height);
                var centerPoint = CurveUtils.GetMiddlePointOfCurve(elementLocationLine);
                // The origin starts at the middle of the location line, raised half the height
                // along bottom-to-top.
                eidvGabarits.Origin = centerPoint + fv.BottomToTop * eidvGabarits.Height / 2;
                if (minPointHeight != null)
                {
                    // When a lowest point exists, it is projected onto the plane through the
                    // line's midpoint with the frame normal. The midpoint is then projected onto a
                    // line through that point parallel to the location curve. This puts the origin
                    // at the element's base level at mid-length before it is raised by half the
                    // height.
                    var proj = ProjectionUtils.PointProjectionOnPlane(PlaneUtils.NewPlane(fv.Normal, centerPoint), minPointHeight);
                    eidvGabarits.Origin = ProjectionUtils.GetPointProjected(LineUtils.NewLineUnbound(proj, elementLocationLine.GetVectorOfCurve()), centerPoint) + fv.BottomToTop * eidvGabarits.Height / 2;
                }
                var thisViewPlaneNormal = t.BasisZ;
                // Depth is derived from the parent wall's thickness rather than the part's own
                // geometry.
                eidvGabarits.Thickness = GetThicknesOffView(thisViewPlaneNormal, HostObjectUtilities.GetThickness(framingHost.ParentHost), eidvGabarits.Length, eidvGabarits.Height, fv, GLOBAL_STATE.IsFloorRoof());
                #endregion
            }
            else
            {
                #region SingleElementFrame

                XYZ minPointHeight, maxPointHeight;
                var heightVector = fv.BottomToTop;
                // Height and length directions are flattened onto the horizontal plane (Z set to
                // 0, then normalised) before measuring.
                heightVector = heightVector.GetXYZWithZ(0).Normalize();
                ElementGeometryBoundaryUtils.GetMostDistantPointsOfElement(framingHost.DirectFrameHost, heightVector, out minPointHeight, out maxPointHeight);

                eidvGabarits.Height = PointUtils.GetDistance(minPointHeight, maxPointHeight, heightVector, eidvGabarits.Height);
                XYZ minPointLength, maxPointLenth;
                var lengthVector = fv.LeftToRight;
                lengthVector = lengthVector.GetXYZWithZ(0).Normalize();
                ElementGeometryBoundaryUtils.GetMostDistantPointsOfElement(framingHost.DirectFrameHost, lengthVector, out minPointLength, out maxPointLenth);
                eidvGabarits.Length = PointUtils.GetDistance(minPointLength, maxPointLenth, lengthVector, eidvGabarits.Length);
                XYZ minPointThickness, maxPointThickness;
                var thicknessVector = fv.Normal;
                // Thickness is measured vertically, upward or downward depending on the side the
                // frame normal points to relative to world Z.
                if (thicknessVector.IsVectorPointingToSide(XYZ.BasisZ))
                {
                    thicknessVector = XYZ.BasisZ;
                }
                else
                {
                    thicknessVector = XYZ.BasisZ.Negate();
                }
                ElementGeometryBoundaryUtils.GetMostDistantPointsOfElement(framingHost.DirectFrameHost, thicknessVector, out minPointThickness, out maxPointThickness);
                eidvGabarits.Thickness = PointUtils.GetDistance(minPointThickness, maxPointThickness, thicknessVector, eidvGabarits.Thickness);
                // The raw measured thickness is kept before it is converted into a half-depth for
                // the view.
                eidvGabarits.RealThickness = eidvGabarits.Thickness;
                var thisViewPlaneNormal = t.BasisZ;
                eidvGabarits.Thickness = GetThicknesOffView(thisViewPlaneNormal, eidvGabarits.Thickness, eidvGabarits.Length, eidvGabarits.Height, fvfloor, GLOBAL_STATE.IsFloorRoof());
                eidvGabarits.Origin = BoundingBoxUtils.GetBoundingBoxMidPoint(framingHost.DirectFrameHost);
                #endregion
            }
            return eidvGabarits;
        }
        /// <summary>
        /// Element overload. It measures along the unflattened frame vectors, converts thickness
        /// with the floor/roof vectors and centres the result on the element's bounding-box
        /// midpoint.
        /// </summary>
        public static ElementInDetailViewGabarits GetGabaritsOfElement(Element mainElement, FrameVectorBase fv, FrameVectorBase fvfloor, Transform t)
        {
            var eidvGabarits = new ElementInDetailViewGabarits();
            #region SingleElementFrame

            XYZ minPointHeight, maxPointHeight;
            var heightVector = fv.BottomToTop;
            ElementGeometryBoundaryUtils.GetMostDistantPointsOfElement(mainElement, heightVector, out minPointHeight, out maxPointHeight);
            eidvGabarits.Height = PointUtils.GetDistance(minPointHeight, maxPointHeight, heightVector, eidvGabarits.Height);
            XYZ minPointLength, maxPointLenth;
            var lengthVector = fv.LeftToRight;
            ElementGeometryBoundaryUtils.GetMostDistantPointsOfElement(mainElement, lengthVector, out minPointLength, out maxPointLenth);
            eidvGabarits.Length = PointUtils.GetDistance(minPointLength, maxPointLenth, lengthVector, eidvGabarits.Length);
            XYZ minPointThickness, maxPointThickness;
            var thicknessVector = fv.Normal;
            bool isFloorLike = IsFloorLike(thicknessVector);
            if (isFloorLike)
            {
                if (thicknessVector.IsVectorPointingToSide(XYZ.BasisZ))
                {
                    thicknessVector = XYZ.BasisZ;
                }
                else
                {
                    thicknessVector = XYZ.BasisZ.Negate();
                }
            }
            ElementGeometryBoundaryUtils.GetMostDistantPointsOfElement(mainElement, thicknessVector, out minPointThickness, out maxPointThickness);
            eidvGabarits.Thickness = PointUtils.GetDistance(minPointThickness, maxPointThickness, thicknessVector, eidvGabarits.Thickness);
            eidvGabarits.RealThickness = eidvGabarits.Thickness;
            var thisViewPlaneNormal = t.BasisZ;
            eidvGabarits.Thickness = GetThicknesOffView(thisViewPlaneNormal, eidvGabarits.Thickness, eidvGabarits.Length, eidvGabarits.Height, fvfloor, isFloorLike);
            eidvGabarits.Origin = BoundingBoxUtils.GetBoundingBoxMidPoint(mainElement);

            #endregion
            return eidvGabarits;
        }
        /// <summary>
        /// Measures the combined edge curves of several hosts, using the frame of fhFV or the given
        /// instance orientations. Any exception, including a missing fhFV, yields null.
        /// </summary>
        public static ElementInDetailViewGabarits GetGabaritsOfElementSmartViews(List<FramingHost> fhMainElements, Document doc, FramingHost fhFV = null, XYZ facingOrientation = null, XYZ handOrientation = null)
        {
            try
            {
                var eidvGabarits = new ElementInDetailViewGabarits();
                var fv = fhFV.Fv;
                // Roofs get a frame built from their left-to-right direction, world Z and the
                // cross product of the two, so thickness and height are measured against the
                // vertical.
                if (fhFV.DirectFrameHost.Category.Id.IntOrLong() == (long)BuiltInCategory.OST_Roofs)
                {
                    fv = new FrameVectors(
                        FrameVectorBase.Create(fv.LeftToRight.CrossProduct(XYZ.BasisZ),
                        fv.LeftToRight,
                       XYZ.BasisZ)
                       );
                }

                #region SingleElementFrame

                XYZ minPointHeight = XYZ.Zero, maxPointHeight = XYZ.Zero;
                // With orientations given, height runs along hand×facing. In that case
                // handOrientation must also be non-null, or the call fails and returns null.
                var heightVector = facingOrientation == null ? fv.BottomToTop : handOrientation.CrossProduct(facingOrientation);
                var isFloor = GLOBAL_STATE.IsFloorRoof();

                var cus = new List<Curve>();
                foreach (var mainElement in fhMainElements)
                {
                    var curves = new List<Curve>();
                    // Rebar edges are read in the context of the document's active view; other
                    // elements are read without a view.
                    if (mainElement.DirectFrameHost is Rebar)
                    {
                        curves = EdgeExtensionUtils.GetEdgesAsCurves(mainElement.DirectFrameHost,
                            mainElement.DirectFrameHost.Document.ActiveView);
                    }
                    else
                    {
                        curves = EdgeExtensionUtils.GetEdgesAsCurves(mainElement.DirectFrameHost);
                    }
                    cus.AddRange(curves);

                }
                // Extreme points along each axis are searched over the pooled curves of all hosts,
                // so the extents cover the whole stack.
                ElementGeometryBoundaryUtils.GetMostDistantPointsOfCurves(doc, cus, heightVector, ref minPointHeight, ref maxPointHeight);
                eidvGabarits.Height = PointUtils.GetDistance(minPointHeight, maxPointHeight, heightVector, eidvGabarits.Height);

                XYZ minPointLength = XYZ.Zero, maxPointLenth = XYZ.Zero;
                var lengthVector = handOrientation ?? fv.LeftToRight;
                if (isFloor)
                {
                    lengthVector = lengthVector.GetXYZWithZ(0).Normalize();
                }
                ElementGeometryBoundaryUtils.GetMostDistantPointsOfCurves(doc, cus, lengthVector, ref minPointLength, ref maxPointLenth);
                eidvGabarits.Length = PointUtils.GetDistance(minPointLength, maxPointLenth, lengthVector, eidvGabarits.Length);
                XYZ minPointThickness = XYZ.Zero, maxPointThickness = XYZ.Zero;
                var thicknessVector = fv.Normal;

                ElementGeometryBoundaryUtils.GetMostDistantPointsOfCurves(doc, cus, thicknessVector, ref minPointThickness, ref maxPointThickness);
                eidvGabarits.Thickness = PointUtils.GetDistance(minPointThickness, maxPointThickness, thicknessVector, eidvGabarits.Thickness);
                // Per-axis midpoints are found by stepping half the extent from each minimum
                // point. The length midpoint is then moved along the thickness axis and the height
                // axis until it lines up with the other two midpoints, giving the centre of the
                // stack.
                var lengthMidPointOfXYZ = minPointLength + lengthVector * eidvGabarits.Length / 2;
                var thicknessMidPointOfXYZ = minPointThickness + thicknessVector * eidvGabarits.Thickness / 2;
                var heightMidPointOfXYZ = minPointHeight + heightVector * eidvGabarits.Height / 2;
                var resultMidPoint = MovePointOnVectorToOtherPoint(thicknessVector, lengthMidPointOfXYZ, thicknessMidPointOfXYZ);
                resultMidPoint = MovePointOnVectorToOtherPoint(heightVector, resultMidPoint, heightMidPointOfXYZ);
                eidvGabarits.Origin = resultMidPoint;
                // For roofs the measured height and thickness change places, matching the vertical
                // frame built above.
                if (fhFV.DirectFrameHost.Category.Id.IntOrLong() == (long)BuiltInCategory.OST_Roofs)
                {
                    var hh = eidvGabarits.Height;
                    eidvGabarits.Height = eidvGabarits.Thickness;
                    eidvGabarits.Thickness = hh;
                }
                // RealThickness is set only in floor/roof mode; otherwise it keeps its default.
                if (isFloor)
                {
                    eidvGabarits.RealThickness = eidvGabarits.Thickness;
                }
                return eidvGabarits;
                #endregion
            }
            catch
            {

            }
            return null;
        }

        /// <summary>
        /// Moves goodOnA along mainVector only, until it lines up with goodOnB along that vector. A
        /// probe 100000 units ahead decides the direction. For example, with mainVector (1,0,0), A
        /// at the origin and B at (3,5,0), the distance is 3; the probe ends about 99997 from B,
        /// under 100000, so side is -1 and the result is (3,0,0).
        /// </summary>
        private static XYZ MovePointOnVectorToOtherPoint(XYZ mainVector, XYZ goodOnA, XYZ goodOnB)
        {
            var distance = PointUtils.GetDistance(goodOnA, goodOnB, mainVector, 0);

            var side = 1;
            if (PointUtils.GetDistance(goodOnA + mainVector * 100000, goodOnB, mainVector, 0) < 100000)
            {
                side = -1;
            }
            var resultMidPoint = goodOnA + (side * -1) * mainVector * distance;
            return resultMidPoint;
        }

        /// <summary>
        /// Single-element measuring with optional instance orientations. The same edge curves are
        /// reused for all three axes. A running world-axis min/max is kept over the six extreme
        /// points, and the origin is chosen by category.
        /// </summary>
        public static ElementInDetailViewGabarits GetGabaritsOfElementSmartViews(Element mainElement,
            FramingHost fh, XYZ facingOrientation = null, XYZ handOrientation = null)
        {
            try
            {
                var eidvGabarits = new ElementInDetailViewGabarits();
                #region SingleElementFrame

                XYZ minPointHeight, maxPointHeight;
                var heightVector = facingOrientation == null ? fh.Fv.BottomToTop : handOrientation.CrossProduct(facingOrientation);
                // In floor/roof mode the height direction is flattened onto the horizontal plane.
                if (GLOBAL_STATE.IsFloorRoof())
                {
                    heightVector = heightVector.GetXYZWithZ(0).Normalize();
                }

                var curves = new List<Curve>();
                if (mainElement is Rebar)
                {
                    // Rebar geometry is read through the active view; other elements are read
                    // without a view.
                    curves = EdgeExtensionUtils.GetEdgesAsCurves(mainElement, mainElement.Document.ActiveView);
                }
                else
                {
                    curves = EdgeExtensionUtils.GetEdgesAsCurves(mainElement);
                }
                ElementGeometryBoundaryUtils.GetMostDistantPointsOfElement(mainElement, heightVector, out minPointHeight, out maxPointHeight, true, curves);
                eidvGabarits.Height = PointUtils.GetDistance(minPointHeight, maxPointHeight, heightVector, eidvGabarits.Height);
                double xx, yy, zz;
                double maxxx, maxyy, maxzz;
                // The running extremes are seeded from the lowest height point. A missing extreme
                // point throws here, and the catch returns null.
                xx = maxxx = minPointHeight.X;
                yy = maxyy = minPointHeight.Y;
                zz = maxzz = minPointHeight.Z;

                UpdateMinMaxXYZ(ref xx, ref yy, ref zz, ref maxxx, ref maxyy, ref maxzz, maxPointHeight);
                UpdateMinMaxXYZ(ref xx, ref yy, ref zz, ref maxxx, ref maxyy, ref maxzz, minPointHeight);

                XYZ minPointLength, maxPointLenth;
                var lengthVector = handOrientation ?? fh.Fv.LeftToRight;
                if (GLOBAL_STATE.IsFloorRoof())
                {
                    lengthVector = lengthVector.GetXYZWithZ(0).Normalize();
                }
                ElementGeometryBoundaryUtils.GetMostDistantPointsOfElement(mainElement, lengthVector, out minPointLength, out maxPointLenth, true, curves);
                eidvGabarits.Length = PointUtils.GetDistance(minPointLength, maxPointLenth, lengthVector, eidvGabarits.Length);
                UpdateMinMaxXYZ(ref xx, ref yy, ref zz, ref maxxx, ref maxyy, ref maxzz, minPointLength);
                UpdateMinMaxXYZ(ref xx, ref yy, ref zz, ref maxxx, ref maxyy, ref maxzz, maxPointLenth);
                XYZ minPointThickness, maxPointThickness;
                // Thickness follows the facing orientation when one is given. Roofs and ceilings
                // are measured vertically instead.
                var thicknessVector = facingOrientation ?? fh.Fv.Normal;
                if (IsFloorLike(thicknessVector) || mainElement is FootPrintRoof || mainElement is Ceiling)
                {
                    if (thicknessVector.IsVectorPointingToSide(XYZ.BasisZ))
                    {
                        thicknessVector = XYZ.BasisZ;
                    }
                    else
                    {
                        thicknessVector = XYZ.BasisZ.Negate();
                    }
                }
                ElementGeometryBoundaryUtils.GetMostDistantPointsOfElement(mainElement, thicknessVector, out minPointThickness, out maxPointThickness, true, curves);
                eidvGabarits.Thickness = PointUtils.GetDistance(minPointThickness, maxPointThickness, thicknessVector, eidvGabarits.Thickness);
                UpdateMinMaxXYZ(ref xx, ref yy, ref zz, ref maxxx, ref maxyy, ref maxzz, minPointThickness);
                UpdateMinMaxXYZ(ref xx, ref yy, ref zz, ref maxxx, ref maxyy, ref maxzz, maxPointThickness);
                // This world-axis box of the extreme points is used only for the door origin
                // below.
                var min = new XYZ(xx, yy, zz);
                var max = new XYZ(maxxx, maxyy, maxzz);
                if (GLOBAL_STATE.IsFloorRoof())
                {
                    eidvGabarits.RealThickness = eidvGabarits.Thickness;
                }
              
                switch (mainElement.Category.Id.IntOrLong())
                {
                    // Stairs and roofs take their origin from the pooled-curve measuring of their
                    // own host, which ignores instance orientations.
                    case (long)BuiltInCategory.OST_Stairs:
                        eidvGabarits.Origin = GetGabaritsOfElementSmartViews(new List<FramingHost>() { fh }, mainElement.Document, fh, null, null).Origin;
                        break;
                    case (long)BuiltInCategory.OST_Roofs:
                        eidvGabarits.Origin = GetGabaritsOfElementSmartViews(new List<FramingHost>() { fh }, mainElement.Document, fh, null, null).Origin;
                        break;
                    case (long)BuiltInCategory.OST_Doors:
                        // Doors are centred on the box spanned by their extreme points.
                        eidvGabarits.Origin = (min + max) / 2;
                        break;
                    default:
                        // Other instances use their transform origin, except windows, structural
                        // columns and structural connections, which fall back to the bounding-box
                        // midpoint, as do non-instances.
                        var inst = mainElement as Instance;
                        if (inst != null && mainElement.Category.Id.IntOrLong() != (long)BuiltInCategory.OST_Windows
                            && mainElement.Category.Id.IntOrLong() != (long)BuiltInCategory.OST_StructuralColumns
                            && mainElement.Category.Id.IntOrLong() != (long)BuiltInCategory.OST_StructConnections
                            )
                        {
                            eidvGabarits.Origin = inst.GetTransform().Origin;
                        }
                        else
                        {
                            eidvGabarits.Origin = BoundingBoxUtils.GetBoundingBoxMidPoint(mainElement);
                        }
                        break;
                }
                return eidvGabarits;
                #endregion
            }
            catch
            {

            }
            return null;
        }

        /// <summary>
        /// Widens each axis independently, so repeated calls give the world-axis box around every
        /// point passed in. A point already inside leaves all six values unchanged.
        /// </summary>
        private static void UpdateMinMaxXYZ(ref double minX, ref double minY, ref double minZ, ref double maxX, ref double maxY, ref double maxZ, XYZ position)
        {
            if (position.X > maxX)
            {
                maxX = position.X;
            }
            if (position.X < minX)
            {
                minX = position.X;
            }
            if (position.Y > maxY)
            {
                maxY = position.Y;
            }
            if (position.Y < minY)
            {
                minY = position.Y;
            }
            if (position.Z > maxZ)
            {
                maxZ = position.Z;
            }
            if (position.Z < minZ)
            {
                minZ = position.Z;
            }
        }

        private static bool IsFloorLike(XYZ mainVector)
        {
            return false;
        }
        /// <summary>
        /// Turns the front-view transform toward the side the view type looks from. Front
        /// elevations, 3D and unlisted types pass through unchanged.
        /// </summary>
        public static Transform GetNeededViewDirections(Transform fvTransform, IViewConfigItem itemConfig)
        {
            switch (itemConfig.AssemblieViewType)
            {
                case RevitAssemblyViewType.ElevationBack:
                case RevitAssemblyViewType.DetailSectionABack:
                    fvTransform = TransformUtils.FromFrontToBackView(fvTransform);
                    break;
                case RevitAssemblyViewType.ElevationTop:
                case RevitAssemblyViewType.PlanDetail:
                    fvTransform = TransformUtils.FromFrontToTopView(fvTransform);
                    break;
                case RevitAssemblyViewType.ElevationBottom:
                case RevitAssemblyViewType.PlanDetailUp:
                    fvTransform = TransformUtils.FromFrontToBottomView(fvTransform);
                    break;
                case RevitAssemblyViewType.ElevationLeft:
                case RevitAssemblyViewType.DetailSectionBRight:
                    fvTransform = TransformUtils.FromFrontToLeftView(fvTransform);
                    break;
                case RevitAssemblyViewType.DetailSectionB:
                case RevitAssemblyViewType.ElevationRight:
                    fvTransform = TransformUtils.FromFrontToRightView(fvTransform);
                    break;
                default:
                    break;
            }
            return fvTransform;
        }

        /// <summary>
        /// Builds the box axes from the view transform: Y is kept (negated for top-based views), Z
        /// is reversed, and X = Z×Y, which keeps the basis right-handed. For example, with an
        /// identity input, X becomes (-1,0,0), Y (0,1,0) and Z (0,0,-1).
        /// </summary>
        public static Transform GetViewSectionTransform(Transform t, RevitAssemblyViewType viewType)
        {
            var viewSectionTransform = Transform.Identity;
            var basisZ = t.BasisZ;
            var basisY = t.BasisY;
            if (viewType.IsTopBasedView())
            {
                basisY = basisY.Negate();
            }
            viewSectionTransform.set_Basis(0, basisZ.Negate().CrossProduct(basisY).Negate());
            viewSectionTransform.set_Basis(1, basisY);
            viewSectionTransform.set_Basis(2, basisZ.Negate());
            return viewSectionTransform;
        }

        /// <summary>
        /// Left-based views look along the length axis, so their horizontal span comes from the
        /// parent thickness. For example, thickness 0.5 with offset 1 gives ±1.25.
        /// </summary>
        public static void ModifyLengthByViewType(RevitAssemblyViewType viewType, ref double lengthMin, ref double lengthMax, double thickness, double lengthOffset)
        {
            if (viewType.IsLeftBasedView())
            {
                lengthMax = thickness / 2 + lengthOffset;
                lengthMin = -lengthMax;
            }
        }

        /// <summary>
        /// Top-based views look down the height axis, so their vertical span comes from the parent
        /// thickness. For example, thickness 2 with offset 1 gives ±2.
        /// </summary>
        public static void ModifyHeightByViewType(RevitAssemblyViewType viewType, ref double heightMin, ref double heightMax, double thickness, double heightOffset)
        {
            if (viewType.IsTopBasedView())
            {
                heightMax = thickness / 2 + heightOffset;
                heightMin = -heightMax;
            }
        }

        /// <summary>
        /// Section and plan types keep only the positive side of the depth axis, so the cut starts
        /// at the origin plane. With max 1.25, the depth becomes 0 to 1.25 instead of ±1.25.
        /// </summary>
        public static void ModifyThicknessIfByViewType(RevitAssemblyViewType viewType, ref double thicknesMin, ref double thicknesMax)
        {
            if (viewType == RevitAssemblyViewType.DetailSectionB)
            {
                thicknesMin = 0;
            }
            if (viewType == RevitAssemblyViewType.DetailSectionBRight)
            {
                thicknesMin = 0;
            }
            if (viewType == RevitAssemblyViewType.PlanDetail)
            {
                thicknesMin = 0;
            }
            if (viewType == RevitAssemblyViewType.PlanDetailUp)
            {
                thicknesMin = 0;
            }
            if (viewType == RevitAssemblyViewType.DetailSectionA)
            {
                thicknesMin = 0;
            }
            if (viewType == RevitAssemblyViewType.DetailSectionABack)
            {
                thicknesMin = 0;
            }
        }

        /// <summary>
        /// Returns the half-extent of the element along the view direction. For example, with
        /// thickness 0.5, length 10 and height 8: a view along the frame normal gives 0.25 (or 4
        /// for floor-like elements), a view along left-to-right gives 5, and any other direction
        /// gives 4.
        /// </summary>
        public static double GetThicknesOffView(XYZ revitViewDirection, double thickness, double length, double height, FrameVectorBase fv, bool isFloorLikeElement)
        {
            if (fv.Normal.IsVectorsEqualAnySide(revitViewDirection))
            {
                if (isFloorLikeElement)
                {
                    return height / 2;
                }
                return thickness / 2;
            }
            else if (fv.LeftToRight.IsVectorsEqualAnySide(revitViewDirection))
            {
                return length / 2;
            }
            return height / 2;
        }

        #endregion
    }
}
