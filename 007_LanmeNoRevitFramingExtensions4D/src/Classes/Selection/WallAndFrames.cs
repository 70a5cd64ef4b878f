/*
 * Groups one framing host with the frames built on it, keeping wood-log frames at the front of the
 * list. Each constructor first reloads the global tool settings from a config file chosen by the
 * host's kind, so every construction resets shared static state. The static Get and Get*Frame
 * factories build an instance and fill it, either through AddFrame, which drops frames whose layer
 * matches one already held and re-sorts, or through a one-item collection initializer. Lookups
 * then find frames by contained element id or by compound-structure layer, and swallowed
 * exceptions surface as null or empty results.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using Autodesk.Revit.DB;
using LanmeNo.ElementUtils;
using LanmeNo.CompoundStructureExtensions.Classes;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using LanmeNo.Revit.FramingExtensions4D.Classes.Services.Search;
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Selection
{
    public class WallAndFrames
    {
        /// <summary>
        /// Assigned in both constructors after the config has been loaded, so it is non-null for
        /// any instance built through them.
        /// </summary>
        public FramingHost FrameHost;
        private List<TotalFrame> _frames = new List<TotalFrame>();

        /// <summary>
        /// The setter re-sorts the new list, but the getter returns the live list, so callers that
        /// call Add or Remove on it directly bypass SortFrames.
        /// </summary>
        public List<TotalFrame> Frames
        {
            get => this._frames;
            set
            {
                this._frames = value;
                this.SortFrames();
            }
        }

        /// <summary>
        /// Left out of XML serialization.
        /// </summary>
        [XmlIgnore] 
        public bool IsAllFramesFromHost;

        public WallAndFrames(HostObject frameHost)
        {
            InjectForCltOak(frameHost);
            this.FrameHost = new FramingHost((Element) frameHost);
        }

        public WallAndFrames(FramingHost frameHost)
        {
            InjectForCltOak(frameHost.DirectFrameHost);
            this.FrameHost = frameHost;
        }

        /// <summary>
        /// Only when the app-domain flag check passes: picks the Floor, Roof or Wall subfolder
        /// under the configured root, records the host kind in GLOBAL_STATE, then loads that
        /// folder's config XML and applies it to the host's document. A host of any other kind
        /// leaves FRAME_HOST_TYPE unchanged and reads the config file straight from the root
        /// folder.
        /// </summary>
        private void InjectForCltOak(Element directFrameHost)
        {
            if (Utilities.AppDomainUtils.ConfigAppDomain.IsWoodFramingCltOrSmartDocumentation())
            {
                var configPath = Utilities.AppDomainUtils.ConfigAppDomain.GetValue("ApplicationData_ConfigsRootPath", "");
                if (directFrameHost is Floor)
                    {
                        GLOBAL_STATE.FRAME_HOST_TYPE = FrameHostType.FloorFrame;
                        configPath = Path.Combine(configPath, "Floor");
                    }
                else if (directFrameHost is FootPrintRoof)
                    {
                        GLOBAL_STATE.FRAME_HOST_TYPE = FrameHostType.RoofFrame;
                        configPath = Path.Combine(configPath, "Roof");
                    }
                    else if (directFrameHost is Wall)
                {
                        GLOBAL_STATE.FRAME_HOST_TYPE = FrameHostType.WallFrame;
                        configPath = Path.Combine(configPath, "Wall");
                    }
                    // The file name is joined with a literal backslash rather than Path.Combine.
                    configPath = configPath + "\\" + DataClasses.DefaultConfig.ViewModel.ToolSettings.GetConfigXmlFileName();
                    DataClasses.DefaultConfig.ViewModel.ToolSettings.GetConfig(configPath).SetSettingsToStaticFields(directFrameHost.Document);
            }
        }

        /// <summary>
        /// A frame is skipped when any held frame has an equal LayerInfo by the two-argument
        /// LayerComparer check, so one frame per layer is kept. Any exception is swallowed and the
        /// frame is left out.
        /// </summary>
        public void AddFrame(TotalFrame frame)
        {
            try
            {
                if (!this.Frames.Any(x => LayerComparer.IsEqual(x.LayerInfo, frame.LayerInfo)))
                {
                    this.Frames.Add(frame);
                    this.SortFrames();
                }
            }
            catch
            {
                // ignored
            }
        }

        /// <summary>
        /// Returns false for a null or empty list and ignores null frames.
        /// </summary>
        public bool ContainsElement(string uid)
        {
            return this._frames != null 
                   && this._frames.Count > 0 
                   && this._frames.Any(f => f != null && f.ContainsElement(uid));
        }

        /// <summary>
        /// Returns the first frame holding the element, or null when none does or the list is null.
        /// </summary>
        public TotalFrame GetFrameOfElement(string uid)
        {
            return this._frames?.FirstOrDefault(f => f != null && f.ContainsElement(uid));
        }

        /// <summary>
        /// Frames are walked in their sorted order. If a frame throws, the beams already gathered
        /// are still returned, so the result may be partial.
        /// </summary>
        public List<FamilyInstance> GetAllFrameBeams(Document doc)
        {
            var allBeams = new List<FamilyInstance>();
            try
            {
                foreach (var thisFrame in Frames)
                {
                    if (thisFrame != null)
                    {
                        allBeams.AddRange(thisFrame.GetAllFrameBeams(doc));
                    }
                }
            }
            catch
            {
            }

            return allBeams;
        }

        /// <summary>
        /// Unlike AddFrame, this uses the document-aware overload of LayerComparer.IsEqual. Returns
        /// null for an empty list, no match, or an exception.
        /// </summary>
        public TotalFrame GetLayerFrame(Document doc, CompoundStructureLayerInfo csl)
        {
            try
            {
                if (Frames != null && Frames.Count > 0)
                {
                    return Frames.FirstOrDefault(x => LayerComparer.IsEqual(doc, x.LayerInfo, csl));
                }
            }
            catch
            {
            }

            return null;
        }

        /// <summary>
        /// Moves every wood-log frame ahead of the others, e.g. [A, W1, B, W2] becomes [W2, W1, A,
        /// B]: the loop runs from the end, so the wood logs come out in reverse order.
        /// </summary>
        public void SortFrames()
        {
            try
            {
                if (this.Frames != null)
                {
                    if (Frames.Count > 1)
                    {
                        var woodlogs = new List<TotalFrame>();
                        // The loop stops at index 1, so the first frame is never moved and the
                        // extracted wood logs are inserted in front of it.
                        for (var i = Frames.Count - 1; 1 <= i; i--)
                        {
                            if (Frames[i].GetConfigurationType() == ConfigurationType.WoodLog)
                            {
                                woodlogs.Add(Frames[i]);
                                Frames.RemoveAt(i);
                            }
                        }
                        if (woodlogs.Any())
                        {
                            _frames.InsertRange(0, woodlogs);
                        }
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Every frame read from the host passes through AddFrame, so frames sharing a layer
        /// collapse to the first one and the list ends up sorted.
        /// </summary>
        public static WallAndFrames Get(FramingHost frameHost)
        {
            WallAndFrames wFrame = new(frameHost);
            frameHost.GetTotalFramesFromElement().ForEach(
                    x => wFrame.AddFrame(x)
                );
            return wFrame;
        }

        public static WallAndFrames Get(HostObject frameHost)
        {
            WallAndFrames wFrame = new(frameHost);
            frameHost.GetTotalFramesFromElement().ForEach(
                x => wFrame.AddFrame(x)
            );
            return wFrame;
        }

        /// <summary>
        /// Returns null when no manager is given; otherwise the instance holds just the manager's
        /// frame.
        /// </summary>
        public static WallAndFrames Get(WallFramingManager frameManager)
        {
            WallAndFrames wFrame = null;

            if (frameManager != null)
            {
                wFrame = new WallAndFrames(frameManager.FrameHost);
                wFrame.AddFrame(frameManager.Frame);
            }

            return wFrame;
        }

        /// <summary>
        /// Returns null unless both host and frame are given.
        /// </summary>
        public static WallAndFrames Get(FramingHost host, TotalFrame frame)
        {
            WallAndFrames wFrame = null;

            if (host != null && frame != null)
            {
                wFrame = new WallAndFrames(host);
                wFrame.AddFrame(frame);
            }

            return wFrame;
        }

        /// <summary>
        /// Returns null when the host is null, has no main frame, or throws.
        /// </summary>
        public static WallAndFrames GetMainFrame(FramingHost hostObject)
        {
            try
            {
                if (hostObject != null)
                {
                    var frame = hostObject.GetMainFrame();
                    if (frame != null)
                    {
                        // A collection initializer calls Add on the list from the getter, so the
                        // Frames setter and SortFrames do not run; with a single frame the order
                        // does not matter.
                        return new WallAndFrames(hostObject)
                        {
                            Frames =
                            {
                                frame
                            }
                        };
                    }
                }
            }
            catch
            {
            }

            return null;
        }

        public static WallAndFrames GetFrame(FramingHost hostObject, ConfigurationType configurationType)
        {
            try
            {
                if (hostObject != null)
                {
                    var frame = hostObject.GetFrame(configurationType);
                    if (frame != null)
                    {
                        return new WallAndFrames(hostObject)
                        {
                            Frames =
                            {
                                frame
                            }
                        };
                    }
                }
            }
            catch
            {
            }

            return null;
        }

        public static WallAndFrames GetWoodLogFrame(FramingHost hostObject)
        {
            try
            {
                if (hostObject != null)
                {
                    var frame = hostObject.GetWoodLogFrame();
                    if (frame != null)
                    {
                        return new WallAndFrames(hostObject)
                        {
                            Frames =
                            {
                                frame
                            }
                        };
                    }
                }
            }
            catch
            {
            }

            return null;
        }

        /// <summary>
        /// Delegates to UpdateAssembly, passing this instance and the sheeting flag.
        /// </summary>
        public Dictionary<FrameLayerType, List<TotalFrame>> GetLayerTypeToFramesBinding(bool addSheetingAsFrame = true) =>
            LanmeNo.Revit.FramingExtensions4D.Classes.Assembly.CreateUpdate.UpdateAssembly.GetLayerTypeToFramesBinding(this, addSheetingAsFrame);
    }
}
