/*
 * Builds and caches the profile curves, profile plane and layer center curve of a framing host,
 * tied to one compound-structure layer of its parent wall, floor/ceiling or roof. Profile and
 * ProfileWithOpenings are read lazily through FrameHostProfileReader and kept until reset through
 * their setters. ProfilePlane and ProfileCurve depend on the layer center curve, which
 * GetCurrentLayer finds by matching _neededLayer against the parent host's layers (cached in
 * _allLayers); by default it falls back to the core layers when nothing matches. For parts, the
 * layer line is joined with the lines of merged parent hosts. Most lookups catch exceptions and
 * return null, an empty list, zero or false instead.
 */
using System.Collections.Generic;
using System.Linq;

using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Architecture;

using Tallenex.Revit.Framing4D.UI.ViewModels.FrameHostTypes;

using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;

using LanmeNo.CompoundStructureExtensions.Classes;
using LanmeNo.CompoundStructureExtensions.Utilities;
using LanmeNo.ElementUtils;
using LanmeNo.Geometry;
using LanmeNo.Utilities;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Profile
{
    public class HostObjectProfileInLayer : IHostObjectProfile
    {

        public static bool OffsetProfileToGetDifferentOpenings = true;

        FramingHost _host;
        /// <summary>
        /// Filled lazily by Profile; null means not yet computed, so assigning null through the
        /// setter forces a rebuild on the next read.
        /// </summary>
        protected CurveArray _profile;
        /// <summary>
        /// Filled lazily by ProfileWithOpenings; as with _profile, null triggers a rebuild.
        /// </summary>
        protected CurveArray _profileWithOpenings;
        /// <summary>
        /// Layer template the profile is tied to; it is matched against the host's actual layers by
        /// IsLayersEqual, not by reference.
        /// </summary>
        CompoundStructureLayerInfo _neededLayer;

        /// <summary>
        /// Cached result of GetProfilePlane; null makes ProfilePlane build it again.
        /// </summary>
        FrameDatumPlane _profilePlane;
        /// <summary>
        /// Cached layer center curve behind ProfileCurve; it has no setter, so once a non-null
        /// curve is read it stays fixed.
        /// </summary>
        Curve _profileCurve;

        /// <summary>
        /// Every layer of the parent host, filled once by GetAllLayers; when IS_TOP_JUSTIFICATION
        /// was set at that time, the center curves in it are already shifted.
        /// </summary>
        List<CompoundStructureLayerInfo> _allLayers;

        /// <summary>
        /// Copied from host.Fv at construction and left null when host is null; its Normal is used
        /// to join merged lines and to shift top-justified curves.
        /// </summary>
        FrameVectors _frameVectors;

        public FramingHost Host
        {
            get
            {
                return _host;
            }
            set
            {
                _host = value;
            }
        }
        public CompoundStructureLayerInfo NeededLayer
        {
            get { return _neededLayer; }
            set { _neededLayer = value; }
        }

        public Curve ProfileCurve
        {
            get
            {
                // A null result is not cached, so the lookup is retried on each read; the virtual
                // overload is used, so a subclass override decides what gets cached.
                if (_profileCurve == null)
                {
                    _profileCurve = GetCurrentLayerCurve();
                }
                return _profileCurve;
            }
        }

        public FrameVectors FrameVectors
        {
            get { return _frameVectors; }
            private set { _frameVectors = value; }
        }

        /// <summary>
        /// While true, which is its initial value, the GetCurrentLayers overloads return the host's
        /// core layers when no layer matches _neededLayer.
        /// </summary>
        bool _takeDefaultCoreIfNotFound = true;
        /// <summary>
        /// Decides whether the profile reads pass ProfilePlane.FramePlane to FrameHostProfileReader
        /// or a null plane.
        /// </summary>
        private bool _useCurrentLayerAsProfileface;
        /// <summary>
        /// Static switch shared by all instances and read by GetAllLayers; it affects only layer
        /// lists cached after it is set.
        /// </summary>
        public static bool IS_TOP_JUSTIFICATION = false;

        /// <summary>
        /// Optional offset settings; when null, ProfileWithOpenings skips both offset passes.
        /// </summary>
        readonly OffsetInfo _offsetInfo;
        /// <summary>
        /// Only stores its arguments; nothing is computed until a lazy property or lookup runs.
        /// Most members read _host, so they need a non-null host.
        /// </summary>
        public HostObjectProfileInLayer(FramingHost host, CompoundStructureLayerInfo csl, bool useCurrentLayerAsProfileface=false, OffsetInfo offsetInfo = null)
        {
            _useCurrentLayerAsProfileface = useCurrentLayerAsProfileface;
            _offsetInfo = offsetInfo;

            _host = host;
            _neededLayer = csl;

            if (host != null)
            {

                _frameVectors = host.Fv;
            }
        }

        /// <summary>
        /// this profile is reference plane based on needed layer
        /// </summary>
        public CurveArray Profile
        {
            get
            {
                // Computed once. With _useCurrentLayerAsProfileface set, ProfilePlane is built
                // first so that its FramePlane can be handed to the reader.
                if (_profile == null)
                {

                    if (_useCurrentLayerAsProfileface)
                    {
                        _profile = FrameHostProfileReader.CalculateProfile(_host, ProfilePlane.FramePlane);
                    }
                    else
                    {

                        _profile = FrameHostProfileReader.CalculateProfile(_host, null);
                    }
                    _profile = MoveOnLayer(_profile);


                    // Each curve is cloned into a new CurveArray, so the cached array holds its
                    // own curve objects rather than the ones the reader returned.
                    CurveArray ca = new CurveArray();
                    foreach (Curve c in _profile)
                    {
                        ca.Append(c.Clone());
                    }
                    _profile = ca;
                }

                return _profile;
            }
           
            set
            {
                _profile = value;
            }
        }

        /// <summary>
        /// Returns the array it is given, unchanged; both profile getters pass their results
        /// through it.
        /// </summary>
        public CurveArray MoveOnLayer(CurveArray profile)
        {
            try
            {
            }
            catch
            {
            }
            return profile;
        }

        public CurveArray ProfileWithOpenings
        {
            get
            {
                // Built once in up to three stages: the raw profile with openings, an offset pass
                // when _offsetInfo is given, and then a bottom-only offset pass. Unlike Profile,
                // the curves are not cloned.
                if (_profileWithOpenings == null)
                {

                    if (_useCurrentLayerAsProfileface)
                    {
                        _profileWithOpenings = FrameHostProfileReader.CalculateProfileWithOpenings(_host, ProfilePlane.FramePlane);
                    }
                    else
                    {

                        _profileWithOpenings = FrameHostProfileReader.CalculateProfileWithOpenings(_host, null);
                    }

                    if (_offsetInfo != null)
                    {
                        // The lambda lets the offset helper read the host profile again on demand;
                        // it always passes a null plane, even when the layer plane was used above.
                        _profileWithOpenings = new ApplyOffsetToProfileToGetDifferentOpenings(() =>
                        {
                            return FrameHostProfileReader.CalculateProfileWithOpenings(_host, null);
                        }, _offsetInfo).CalculateOffsetedReintroduceCurvesToUnoffset(_profileWithOpenings, Host);
                    }


                    // Runs only for a non-zero OpeningDistanceFromBottomToCutOutProfile. For
                    // example, a value of 0.5 builds an OffsetInfo with BottomOffset 0.5 and
                    // RecalculateOpeningProfileAfterOffset set, and feeds it the result of the
                    // previous stage.
                    if(_offsetInfo != null && _offsetInfo.OpeningDistanceFromBottomToCutOutProfile.IsZero() == false)
                    {
                        OffsetInfo _bottomOffsetInfo = new OffsetInfo()
                        {
                            BottomOffset = _offsetInfo.OpeningDistanceFromBottomToCutOutProfile,
                            RecalculateOpeningProfileAfterOffset = true
                        };                        

                        _profileWithOpenings = new ApplyOffsetToProfileToGetDifferentOpenings(() =>
                        {
                            return FrameHostProfileReader.CalculateProfileWithOpenings(_host, null);
                        }, _bottomOffsetInfo).CalculateOffsetedReintroduceCurvesToUnoffset(_profileWithOpenings, Host);
                    }


                    _profileWithOpenings = MoveOnLayer(_profileWithOpenings);
                }

                return _profileWithOpenings;
            }
            set
            {
                _profileWithOpenings = value;
            }
        }

        public FrameDatumPlane ProfilePlane
        {
            get
            {

                // When GetProfilePlane fails it returns null, so the build is retried on the next
                // read.
                if (_profilePlane == null)
                {
                    _profilePlane = GetProfilePlane();
                }

                return _profilePlane;
            }
            set
            {
                _profilePlane = value;
            }
        }

        /// <summary>
        /// Builds a plane through the layer center curve. For a wall whose direct frame host has an
        /// Arc location curve, the plane comes from FrameDatumPlane.GetArcFrameDatumPlane and the
        /// arc-shaped layer curve. Otherwise a FrameDatumPlane of the host is taken, and its
        /// FramePlane is replaced by one with the same normal. Any exception returns null.
        /// </summary>
        FrameDatumPlane GetProfilePlane()
        {
            FrameDatumPlane fdp = null;
            try
            {

                bool isFrameHostInArc = false;


                // Only walls are tested for arcs; floors, ceilings and roofs always take the
                // straight branch.
                if (_host.ParentHost is Wall)//unless revit supports arc divided curtain walls only for single side walls
                {
                    isFrameHostInArc = _host.DirectFrameHost.GetLocationCurveCurve() is Arc;
                }

                if (isFrameHostInArc)
                {
                    if (_profilePlane == null)
                    {
                        _profilePlane = new FrameDatumPlane(_host, null);
                    }
                    // If the layer curve is not an Arc, the cast gives null to
                    // GetArcFrameDatumPlane.
                    fdp = FrameDatumPlane.GetArcFrameDatumPlane(GetCurrentLayerCurve() as Arc, _host);
                }
                else
                {
                    fdp = new FrameDatumPlane(_host, null);
                    _profilePlane = fdp;

                    // The new plane passes through the start point of the chosen layer's center
                    // curve, so it lies on that layer.
                    fdp.FramePlane = PlaneUtils.NewPlane(fdp.Normal, CurveUtils.GetEndPoint(GetCurrentLayerCurve(), 0));
                }

            }
            catch
            {
            }
            return fdp;
        }


        /// <summary>
        /// gets the center curve of needed layer
        /// </summary>
        /// <returns></returns>
        public virtual Curve GetCurrentLayerCurve()
        {
            // The width is thrown away; only the curve, joined across merged parts, is returned.
            double width = 0;
            return GetCurrentLayerCurve(out width, true);
        }

        /// <summary>
        /// Reads the first matching layer of a different host object. The isCoreStructure variable
        /// (false) is passed as the useCache argument, so that host's layers are read directly
        /// instead of from this instance's cache, which holds Host.ParentHost's layers. Returns
        /// null with width 0 when the object is not a wall, floor/ceiling or roof, when no layer is
        /// found, or when a call throws.
        /// </summary>
        public Curve GetCurrentLayerCurve(Autodesk.Revit.DB.HostObject otherHostObject, out double width)
        {
            width = 0;
            try
            {
                bool isCoreStructure = false;
                List<CompoundStructureLayerInfo> csls = new List<CompoundStructureLayerInfo>();

                if (otherHostObject is Autodesk.Revit.DB.Wall)
                {
                    csls = GetCurrentLayers(otherHostObject as Autodesk.Revit.DB.Wall, isCoreStructure);
                }
                else
                  if (otherHostObject is Autodesk.Revit.DB.CeilingAndFloor)
                {
                    csls = GetCurrentLayers(otherHostObject as Autodesk.Revit.DB.CeilingAndFloor, isCoreStructure);
                }
                else
                    if (otherHostObject is Autodesk.Revit.DB.RoofBase)
                {
                    csls = GetCurrentLayers(otherHostObject as Autodesk.Revit.DB.RoofBase, isCoreStructure);
                }

                // When several layers match, such as two layers of one material on the same side
                // of the core, only the first counts.
                if (csls != null && csls.Count > 0 && csls[0] != null)
                {
                    width = csls[0].Layer.Width;
                    return csls[0].CenterCurve;
                }
            }
            catch
            {
            }

            return null;
        }

        /// <summary>
        /// If tJoinMightBeMergedParts is set, the host is a part, and its layer curve is a Line,
        /// that line is joined with the layer line of each merged parent host (the main one
        /// excluded) through LineUtils.JoinLines along the frame normal. Arcs and non-parts return
        /// the plain layer curve. The width returned always belongs to this host's own layer.
        /// </summary>
        public Curve GetCurrentLayerCurve(out double width, bool tJoinMightBeMergedParts = true)
        {
            width = 0;
            bool isCoreStructure;
            Curve c = GetCurrentLayerCurve(out width, out isCoreStructure);
            if (tJoinMightBeMergedParts)
            {
                if (this.Host.IsPart())
                {
                    if (c is Autodesk.Revit.DB.Line)
                    {
                        Autodesk.Revit.DB.Line currentLine = c as Autodesk.Revit.DB.Line;
                        foreach (Element mergedHost in Host.GetMergedParentHostsWithoutMain())
                        {
                            // Each merged host gets a new instance whose needed layer is this
                            // instance's matched layer, so it picks the same layer by
                            // IsLayersEqual. Its lookup goes back through this method with the
                            // same flag.
                            HostObjectProfileInLayer mergedProfile = new HostObjectProfileInLayer(
                                                    new FramingHost(mergedHost), GetCurrentLayer()
                                                    );
                            double mergedLayerWidth;
                            Curve mergedCurve = mergedProfile.GetCurrentLayerCurve(out mergedLayerWidth, tJoinMightBeMergedParts);
                            if (mergedCurve != null)
                            {
                                Autodesk.Revit.DB.Line mergedLine = mergedCurve as Autodesk.Revit.DB.Line;
                                // A merged curve that is not a Line is skipped, and the current
                                // line is kept as it is.
                                if (mergedLine != null)
                                {
                                    currentLine = LineUtils.JoinLines(currentLine, mergedLine, FrameVectors.Normal);
                                }
                            }
                        }

                        return currentLine;
                    }
                }
            }
            return c;
        }


        /// <summary>
        /// Takes the first matched layer and reports its width and whether its function is
        /// Structure. Returns null with width 0 when no layer is found or when a call throws.
        /// </summary>
        Curve GetCurrentLayerCurve(out double width, out bool isCoreStructure)
        {
            isCoreStructure = false;
            width = 0;
            try
            {
                CompoundStructureLayerInfo csl = GetCurrentLayer();
                if (csl != null)
                {
                    width = csl.Layer.Width;
                    isCoreStructure = csl.Layer.Function == Autodesk.Revit.DB.MaterialFunctionAssignment.Structure;
                    return csl.CenterCurve;
                }
            }
            catch
            {
            }

            return null;
        }


        /// <summary>
        /// The width comes through the merged-parts overload, but it is only the width of this
        /// host's own layer.
        /// </summary>
        public double GetCurrentLayerWidth()
        {
            double width = 0;
            GetCurrentLayerCurve(out width, true);

            return width;
        }


        /// <summary>
        /// Returns the first entry of GetCurrentLayers, or null when that list is empty or the call
        /// throws.
        /// </summary>
        public CompoundStructureLayerInfo GetCurrentLayer()
        {
            try
            {
                List<CompoundStructureLayerInfo> csls = GetCurrentLayers();
                if (csls != null && csls.Count > 0)
                {
                    return csls[0];
                }
            }
            catch
            {
            }
            return null;
        }

        /// <summary>
        /// Dispatches on the parent host's type and uses the cached layers. Any other type, or an
        /// exception, gives an empty list.
        /// </summary>
        public List<CompoundStructureLayerInfo> GetCurrentLayers()
        {
            List<CompoundStructureLayerInfo> csls = new List<CompoundStructureLayerInfo>();
            try
            {

                if (_host.ParentHost is Wall)
                {
                    return GetCurrentLayers(_host.ParentHost as Wall);
                }
                else
                if (_host.ParentHost is Autodesk.Revit.DB.CeilingAndFloor)
                {
                    return GetCurrentLayers(_host.ParentHost as Autodesk.Revit.DB.CeilingAndFloor);
                }
                else
                if (_host.ParentHost is Autodesk.Revit.DB.RoofBase)
                {
                    return GetCurrentLayers(_host.ParentHost as Autodesk.Revit.DB.RoofBase);
                }
            }
            catch
            {
            }

            return csls;
        }

        /// <summary>
        /// With useCache, the layers come from GetAllLayers, which reads Host.ParentHost and not
        /// the wall argument, so the argument matters only for uncached reads and the core
        /// fallback. Every layer matching _neededLayer is kept, in its original order.
        /// </summary>
        public List<CompoundStructureLayerInfo> GetCurrentLayers(Wall wall, bool useCache = true)
        {
            List<CompoundStructureLayerInfo> csls = new List<CompoundStructureLayerInfo>();
            try
            {

                List<CompoundStructureLayerInfo> allLayers = new List<CompoundStructureLayerInfo>();
                if (useCache == false)
                {
                    allLayers = HostObjectProfileUtilities.GetAllLayersOfElement(wall);
                }
                else
                {
                    allLayers = GetAllLayers(useCache);
                }

                if (allLayers != null && allLayers.Count > 0)
                {
                    csls = allLayers.FindAll(x => IsLayersEqual(x, _neededLayer)).ToList();

                }
            }
            catch
            {
            }
            // An exception during matching also leaves csls empty, so a failure falls back to the
            // core layers in the same way as a missing match.
            if (csls.Count == 0)
            {
                if (_takeDefaultCoreIfNotFound)
                {
                    csls = HostObjectProfileUtilities.GetCoreLayers(wall);
                }
            }
            return csls;
        }


        /// <summary>
        /// Same steps as the wall overload, for floors and ceilings, with the core fallback read
        /// from floor.
        /// </summary>
        public List<CompoundStructureLayerInfo> GetCurrentLayers(Autodesk.Revit.DB.CeilingAndFloor floor, bool useCache = true)
        {
            List<CompoundStructureLayerInfo> csls = new List<CompoundStructureLayerInfo>();
            try
            {

                List<CompoundStructureLayerInfo> allLayers = useCache ? GetAllLayers(useCache) : HostObjectProfileUtilities.GetAllLayersOfElement(floor).ToList();

                if (allLayers != null && allLayers.Count > 0)
                {
                    csls = allLayers.FindAll(x => IsLayersEqual(x, _neededLayer)).ToList();
                }
            }
            catch
            {
            }
            if (csls.Count == 0)
            {
                if (_takeDefaultCoreIfNotFound)
                {
                    csls = HostObjectProfileUtilities.GetCoreLayers(floor);
                }
            }
            return csls;
        }


        /// <summary>
        /// Same steps as the wall overload, for roofs, with the core fallback read from roof.
        /// </summary>
        public List<CompoundStructureLayerInfo> GetCurrentLayers(Autodesk.Revit.DB.RoofBase roof, bool useCache = true)
        {
            List<CompoundStructureLayerInfo> csls = new List<CompoundStructureLayerInfo>();
            try
            {

                List<CompoundStructureLayerInfo> allLayers = useCache ? GetAllLayers(useCache) : HostObjectProfileUtilities.GetAllLayersOfElement(roof).ToList();

                if (allLayers != null && allLayers.Count > 0)
                {
                    csls = allLayers.FindAll(x => IsLayersEqual(x, _neededLayer)).ToList();
                }
            }
            catch
            {
            }
            if (csls.Count == 0)
            {
                if (_takeDefaultCoreIfNotFound)
                {
                    csls = HostObjectProfileUtilities.GetCoreLayers(roof);
                }
            }
            return csls;
        }
        /// <summary>
        /// Builds the list once from Host.ParentHost and returns the same list on later calls. The
        /// GetCurrentLayers overloads read fresh layers by calling
        /// HostObjectProfileUtilities.GetAllLayersOfElement when useCache is false.
        /// </summary>
        public List<CompoundStructureLayerInfo> GetAllLayers(bool useCache = true)
        {
            if (_allLayers == null)
            {

                _allLayers = HostObjectProfileUtilities.GetAllLayersOfElement(Host.ParentHost).ToList();

                // Each center curve moves half its layer width along the frame normal. For
                // example, a layer 0.2 wide is shifted by 0.1, from the layer's middle to one of
                // its faces.
                if (IS_TOP_JUSTIFICATION)
                {
                    foreach (CompoundStructureLayerInfo csl in _allLayers)
                    {
                        if (csl.CenterCurve != null)
                        {
                            csl.CenterCurve = csl.CenterCurve.CreateTransformed(Transform.CreateTranslation(_frameVectors.Normal * csl.Layer.Width / 2));
                        }
                    }
                }
            }
            return _allLayers;
        }

        /// <summary>
        /// Lowest Z over the endpoints of the Profile curves; reading Profile may build it first.
        /// An empty profile, or a failure before any curve is read, returns double.MaxValue. Only
        /// endpoints are checked, so an arc that dips below its ends is not caught.
        /// </summary>
        public double GetLowestProfileZ()
        {
            double lowest = 0;
            try
            {
                lowest = double.MaxValue;
                foreach (Curve c in Profile)
                {

                    XYZ s = CurveUtils.GetEndPoint(c, 0);
                    XYZ e = CurveUtils.GetEndPoint(c, 1);

                    if (s.Z < lowest)
                    {
                        lowest = s.Z;
                    }

                    if (e.Z < lowest)
                    {
                        lowest = e.Z;
                    }
                }
            }
            catch
            {
            }
            return lowest;
        }

        /// <summary>
        /// Mirrors GetLowestProfileZ: the highest endpoint Z, and double.MinValue for an empty
        /// profile or an early failure.
        /// </summary>
        public double GetHighestProfileZ()
        {
            double highest = 0;
            try
            {
                highest = double.MinValue;
                foreach (Curve c in Profile)
                {

                    XYZ s = CurveUtils.GetEndPoint(c, 0);
                    XYZ e = CurveUtils.GetEndPoint(c, 1);

                    if (s.Z > highest)
                    {
                        highest = s.Z;
                    }

                    if (e.Z > highest)
                    {
                        highest = e.Z;
                    }
                }
            }
            catch
            {
            }
            return highest;
        }

        /// <summary>
        /// Two layers match when they sit on the same side of the core and share core-boundary
        /// status, and also either have the same material id or have equal, non-blank material
        /// names in Host.Document. A layer whose material id differs but whose material name is the
        /// same still matches. A null argument or an exception gives false.
        /// </summary>
        public bool IsLayersEqual(CompoundStructureLayerInfo a, CompoundStructureLayerInfo b)
        {

            try
            {
                if (a != null && b != null)
                {
                    if (a.Layer.MaterialId == b.Layer.MaterialId
                        && a.IsExteriorFromCore == b.IsExteriorFromCore
                        && a.IsInCoreBoundary == b.IsInCoreBoundary)
                    {
                        return true;
                    }
                    else if (a.IsExteriorFromCore == b.IsExteriorFromCore
                             && a.IsInCoreBoundary == b.IsInCoreBoundary)
                    {
                        string aMat = a.GetMaterialName(Host.Document);
                        string bMat = b.GetMaterialName(Host.Document);
                        if (!string.IsNullOrWhiteSpace(aMat) && !string.IsNullOrWhiteSpace(bMat))
                        {
                            if (aMat == bMat)
                            {
                                return true;
                            }
                        }
                    }

                }
            }
            catch
            {
            }

            return false;
        }

        /// <summary>
        /// Checks the layers returned by GetCurrentLayers(wall), meaning the matched layers or the
        /// core fallback. It returns true only when exactly one of them has the Structure function;
        /// in any other case it sets message and returns false. An exception returns false with an
        /// empty message.
        /// </summary>
        public bool ValidateCoreLayers(Wall wall, out string message)
        {
            message = "";
            try
            {
                var allLayers = GetCurrentLayers(wall);

                if (allLayers != null && allLayers.Count > 0)
                {
                    List<CompoundStructureLayerInfo> structureLayer =
                        allLayers.FindAll(x => x.Layer.Function == Autodesk.Revit.DB.MaterialFunctionAssignment.Structure);

                    if (structureLayer != null && structureLayer.Count > 0)
                    {
                        if (structureLayer.Count == 1)
                        {
                            return true;
                        }
                        else
                        {
                            message = "Found more than 1  structure layer in core boundary of wall.";
                        }
                    }
                    else
                    {
                        message = "No structure layer found in core boundary of wall.";
                    }
                }

                else
                {
                    message = "Wall has no core layers.";
                }
            }
            catch
            {
            }
            return false;
        }

        public bool ValidateSingleSides()
        {
            bool isValid = true;
            return isValid;
        }

    }

    /// <summary>
    /// Static helpers that create HostObjectProfileInLayer instances and read curtain-layer
    /// settings from the host type's configuration.
    /// </summary>
    public static class HostObjectProfileInLayerUtils
    {

        /// <summary>
        /// Wraps the host object in a new FramingHost and keeps the non-layer plane
        /// (useCurrentLayerAsProfileface false).
        /// </summary>
        public static HostObjectProfileInLayer GetFrameHostsProfileInLayer(Autodesk.Revit.DB.HostObject frameHost, CompoundStructureLayerInfo csl, OffsetInfo offsetInfo = null)
        {
            return GetFrameHostsProfileInLayer(new FramingHost(frameHost), csl,false, offsetInfo);
        }

        public static HostObjectProfileInLayer GetFrameHostsProfileInLayer(FramingHost frameHost, CompoundStructureLayerInfo csl, bool useCurrentLayerAsProfileface =false, OffsetInfo offsetInfo = null)
        {
            return new HostObjectProfileInLayer(frameHost, csl, useCurrentLayerAsProfileface, offsetInfo);
        }

        /// <summary>
        /// Thickness recorded in the lightweight configuration of the host's type for the matching
        /// layer. Returns 0 when there is no configuration or no entry for the layer, or when a
        /// call throws.
        /// </summary>
        public static double GetCurtainLayerWidth(Autodesk.Revit.DB.HostObject frameHost, CompoundStructureLayerInfo layer)
        {
            try
            {
                HostObjectAttrbutesAndLayerInfo layerConfig = HostObjectAttrbutesAndLayerInfo.GetHostObjectLinkInfoUpdatedLightweightVersion(frameHost.GetHostObjectType(), null);
                if (layerConfig != null)
                {
                    HostObjectLayerConfigVM layerConfigVm = layerConfig.FindInConfig(frameHost.Document, layer);
                    if (layerConfigVm != null)
                    {
                        return layerConfigVm.LayerThicknes;
                    }
                }
            }
            catch
            {
            }

            return 0;
        }

        /// <summary>
        /// Reads CurtainWallCenterlineIsInCoreLayer from the type's lightweight configuration;
        /// returns false when there is no configuration or a call throws.
        /// </summary>
        public static bool GetCurtainLayerIsCenterCurveInCore(Autodesk.Revit.DB.HostObjAttributes hostType)
        {
            try
            {
                HostObjectAttrbutesAndLayerInfo layerConfig = HostObjectAttrbutesAndLayerInfo.GetHostObjectLinkInfoUpdatedLightweightVersion(hostType, null);
                if (layerConfig != null)
                {
                    return layerConfig.FrameHostTypeInfo.CurtainWallCenterlineIsInCoreLayer;
                }
            }
            catch
            {
            }

            return false;
        }
    }
}
