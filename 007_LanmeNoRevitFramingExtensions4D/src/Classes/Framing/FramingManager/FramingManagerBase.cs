/*
 * Holds what a framing run needs about its host and picks the compound-structure layer to frame,
 * falling back to the host's core layer. The profile in that layer is built lazily on first read,
 * and the datum plane and layer width come from it and are cached too. Frame must be assigned
 * before any of these is read, because building the profile reads its tool settings and offset
 * info.
 */
using LanmeNo.CompoundStructureExtensions;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Symbols;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Ridges.DeleteRidge;
using LanmeNo.Revit.FramingExtensions4D.Classes.Profile;
using Autodesk.Revit.DB;
using LanmeNo.CompoundStructureExtensions.Classes;
using LanmeNo.CompoundStructureExtensions.Utilities;
using LanmeNo.ElementUtils;
using LanmeNo.Utilities;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FramingManager
{
    public class FramingManagerBase
    {
        private HostObjectProfileInLayer _wallsProfile;
        private FrameDatumPlane _datumPlane;
        private Level _frameHostLevel;
        private double _currentLayerWidth;
        public bool ProfileTopCenterPointIsLocked;
        protected DeleteRidgeReconnectPlates _deletedRidgeManager;

        public FrameInfo TmpFrame { get; set; }

        public FramingManagerBase(FramingHost frameHost,
                              CompoundStructureLayerInfo layer)
        {
            // Sets a static field shared with the symbol utilities, so the most recently built
            // manager decides the host they see.
            FramingSymbolUtils.CurrentFrameHost = frameHost.DirectFrameHost;
            if (layer == null)
            {
                // Runs only when no layer is passed; if no core layer is found either, FrameLayer
                // stays null.
                var stackLayer = HostObjectProfileUtilities.GetCoreLayer(frameHost.ParentHost, false, false);
                if (stackLayer != null)
                {
                    layer = stackLayer;
                }
            }
            FrameLayer = layer;
            FrameHost = frameHost;
        }

        public FrameDatumPlane DatumPlane
        {
            get
            {
                // Taken from the cached profile once; assigning FrameHostProfile later does not
                // refresh a plane that is already cached.
                if (_datumPlane == null)
                {
                    _datumPlane = FrameHostProfile.ProfilePlane;
                }
                return _datumPlane;
            }
            set => _datumPlane = value;
        }

        public HostObjectProfileInLayer FrameHostProfile
        {
            get
            {
                if (_wallsProfile == null)
                {
                    // Whether layers are framed by the current layer's profile comes from the
                    // frame's tool settings.
                    _wallsProfile = HostObjectProfileInLayerUtils.GetFrameHostsProfileInLayer(FrameHost, FrameLayer, Frame.CommonWallFrameInfo.ToolsSettings.FrameLayersByCurrentLayerProfile, Frame.GetOffsetInfo());
                }

                return _wallsProfile;
            }
            set => _wallsProfile = value;
        }

        public double CurrentLayerWidth
        {
            get
            {
                // Zero marks the width as not yet computed, so a layer whose width is zero is
                // measured again on every read.
                if (DoubleUtilities.IsDoublesEqual(_currentLayerWidth, 0))
                {
                    _currentLayerWidth = FrameHostProfile.GetCurrentLayerWidth();
                }
                return _currentLayerWidth;
            }
        }

        public FramingHost FrameHost { get; set; }

        /// <summary>
        ///     Wall's frame
        /// </summary>
        public TotalFrame Frame { get; set; }

        public CompoundStructureLayerInfo FrameLayer { get; set; }

        public Level FrameHostLevel
        {
            get
            {
                if (_frameHostLevel == null)
                {
                    // Stores through the setter; a null level is looked up again on the next read.
                    FrameHostLevel = LevelUtils.GetLevel(FrameHost.DirectFrameHost);
                }

                return _frameHostLevel;
            }
            set => _frameHostLevel = value;
        }
    }
}
